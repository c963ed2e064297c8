/*
 * Defines the bow as a scope weapon whose WeaponSettings getter builds a new setting on each read:
 * a stealth projectile weapon firing arrows, with 85 damage, range 40, no zoom, spread 1, a cost
 * of 5 per shot and the glassBar carry model.
 */
using Sims3.Gameplay.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class Bow : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings
        {
            get
            {
                return new WeaponSetting {
                    Damage = 85,
                    MaximumRange = 40,
                    MaximumZoom = 0,
                    Spread = 1,
                    CostPerShot = 5,
                    IsStealth = true,
                    WeaponType = WeaponType.Projectile,
                    AmmoTypes = AmmoType.Arrow,
                    CarryModel = "glassBar"
                };
            }
        }
    }
}

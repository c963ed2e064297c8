/*
 * Defines a pistol that accepts only TranqDart ammo. Its WeaponSettings getter returns a new
 * stealth projectile setting on each read, with 100 damage, range 60, no zoom, spread 1, a cost of
 * 8 per shot and the homework carry model.
 */
using Sims3.Gameplay.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class PistolTranqOnly : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings
        {
            get
            {
                return new WeaponSetting {
                    Damage = 100,
                    MaximumRange = 60,
                    MaximumZoom = 0,
                    Spread = 1,
                    CostPerShot = 8,
                    IsStealth = true,
                    WeaponType = WeaponType.Projectile,
                    AmmoTypes = AmmoType.TranqDart,
                    CarryModel = "homework"
                };
            }
        }
    }
}

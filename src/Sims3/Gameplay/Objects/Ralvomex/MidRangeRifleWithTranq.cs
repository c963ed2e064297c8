/*
 * Defines a mid-range rifle whose settings are rebuilt on each read. It accepts two ammo types
 * joined with a bitwise OR (Bullet | TranqDart), with 180 damage, range 80, zoom 2, spread 1.1 and
 * a cost of 20 per shot, and it sets no CarryModel.
 */
using Sims3.Gameplay.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class MidRangeRifleWithTranq : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings
        {
            get
            {
                return new WeaponSetting
                {
                    Damage = 180,
                    MaximumRange = 80,
                    MaximumZoom = 2,
                    Spread = 1.1,
                    CostPerShot = 20,
                    WeaponType = WeaponType.Projectile,
                    AmmoTypes = AmmoType.Bullet | AmmoType.TranqDart
                };
            }
        }
    }
}

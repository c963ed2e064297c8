/*
 * Defines a long-range scoped rifle whose stats are fixed but whose ammo choices depend on whether
 * a given game pack is installed.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.SimIFace;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class LongRangeRifleWithTranq : AbstractScopeWeapon
    {
        /// <summary>
        /// Passed to GameUtils.IsInstalled to decide whether explosive ammo is offered.
        /// </summary>
        private const ProductVersion EXPANSION_REQUIRED = (ProductVersion)8;

        public override WeaponSetting WeaponSettings
        {
            get
            {
                // Built anew on every read, so the ammo list reflects the install check at that
                // moment.
                return new WeaponSetting
                {
                    Damage = 300,
                    MaximumRange = 200,
                    MaximumZoom = 3,
                    Spread = 1.2f,
                    CostPerShot = 25,
                    WeaponType = WeaponType.Projectile,
                    AmmoTypes =
                        GameUtils.IsInstalled(EXPANSION_REQUIRED) ? AmmoType.Bullet | AmmoType.TranqDart | AmmoType.Explosive : AmmoType.Bullet | AmmoType.TranqDart,
                    CarryModel = "guitar"
                };
            }
        }
    }
}

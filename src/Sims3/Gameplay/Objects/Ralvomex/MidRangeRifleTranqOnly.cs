/*
 * Rifle whose settings allow only tranquilizer darts, so the base class selects TranqDart,
 * WeaponDamage is a fixed 10 rather than the listed 180, IsKnockOutWeapon is true and
 * IsLethalWeapon is false; no CarryModel is given here.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class MidRangeRifleTranqOnly : AbstractScopeWeapon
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
                    IsStealth = true,
                    WeaponType = WeaponType.Projectile,
                    AmmoTypes = AmmoType.TranqDart
                };
            }
        }
    }
}

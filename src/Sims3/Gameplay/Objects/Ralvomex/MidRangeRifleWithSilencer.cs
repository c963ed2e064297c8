/*
 * Same settings as the mid-range rifle except that IsStealth is true. Any behaviour difference
 * between the two comes only from that flag.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class MidRangeRifleWithSilencer : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings
        {
            get
            {
                WeaponSetting weaponSettings = new WeaponSetting();

                weaponSettings.Damage = 180;
                weaponSettings.MaximumRange = 80;
                weaponSettings.MaximumZoom = 2;
                weaponSettings.Spread = 1.1;
                weaponSettings.CostPerShot = 20;
                weaponSettings.IsStealth = true;
                weaponSettings.WeaponType = WeaponType.Projectile;
                weaponSettings.AmmoTypes = AmmoType.Bullet;

                return weaponSettings;
            }
        }
    }
}

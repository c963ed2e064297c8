/*
 * Configures a bullet-only projectile rifle: 180 damage, range 80, zoom 2 and a cost of 20 per
 * shot, rebuilt on each read.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class MidRangeRifle : AbstractScopeWeapon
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
                weaponSettings.WeaponType = WeaponType.Projectile;
                // Since Bullet is its only ammo type, the ammo-type menu stays hidden unless the
                // weapon is in debug mode.
                weaponSettings.AmmoTypes = AmmoType.Bullet;

                return weaponSettings;
            }
        }
    }
}

namespace Sims3.Gameplay.Objects.Ralvomex
{
    /// <summary>
    /// Higher damage and range than the pistol, and two zoom steps.
    /// </summary>
    public class MidRangeRifle : global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.AbstractScopeWeapon
    {
        public override global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.WeaponSetting WeaponSettings
        {
            get
            {
                global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.WeaponSetting weaponSettings = new global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.WeaponSetting();

                // These values match MidRangeRifleWithSilencer except IsStealth.
                weaponSettings.Damage = 180;
                weaponSettings.MaximumRange = 80;
                weaponSettings.MaximumZoom = 2;
                weaponSettings.Spread = 1.1;
                weaponSettings.CostPerShot = 20;
                weaponSettings.WeaponType = global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.WeaponType.Projectile;
                weaponSettings.AmmoTypes = global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.AmmoType.Bullet;

                return weaponSettings;
            }
        }
    }
}

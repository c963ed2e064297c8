/*
 * Defines a test weapon whose settings are rebuilt as a fresh WeaponSetting on every read, so
 * changes to a returned object are not kept. It is an Electric weapon with no cost per shot and
 * debug mode allowed.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class DebugWeapon : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings
        {
            get
            {
                WeaponSetting weaponSettings = new WeaponSetting();

                weaponSettings.Damage = 150;
                weaponSettings.MaximumRange = 80;
                weaponSettings.MaximumZoom = 2;
                weaponSettings.Spread = 0.8;
                weaponSettings.CostPerShot = 0;
                weaponSettings.IsStealth = false;
                weaponSettings.AllowDebugMode = true;
                weaponSettings.WeaponType = WeaponType.Electric;
                // With two ammo types allowed, the ammo-type menu test counts 2 and shows the menu
                // even outside debug mode.
                weaponSettings.AmmoTypes = AmmoType.Kill | AmmoType.Stun;
                weaponSettings.CarryModel = "homework";

                return weaponSettings;
            }
        }
    }
}

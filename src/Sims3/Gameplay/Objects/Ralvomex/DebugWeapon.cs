namespace Sims3.Gameplay.Objects.Ralvomex
{
    /// <summary>
    /// Costs nothing per shot, turns on debug mode and offers both Kill and Stun.
    /// </summary>
    public class DebugWeapon : global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.AbstractScopeWeapon
    {
        public override global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.WeaponSetting WeaponSettings
        {
            get
            {
                global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.WeaponSetting weaponSettings = new global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.WeaponSetting();

                weaponSettings.Damage = 150;
                weaponSettings.MaximumRange = 80;
                weaponSettings.MaximumZoom = 2;
                weaponSettings.Spread = 0.8;
                weaponSettings.CostPerShot = 0;
                weaponSettings.IsStealth = false;
                weaponSettings.AllowDebugMode = true;
                // Electric makes the ammo menu read as an intensity menu and kills SimBots by
                // electrocution.
                weaponSettings.WeaponType = global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.WeaponType.Electric;
                weaponSettings.AmmoTypes = global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.AmmoType.Kill | global::Ralvomex.Sims3Mod.WeaponsSystem.Interfaces.AmmoType.Stun;
                weaponSettings.CarryModel = "homework";

                return weaponSettings;
            }
        }
    }
}

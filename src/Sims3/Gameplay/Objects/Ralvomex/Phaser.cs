/*
 * Configures a Laser weapon with 520 damage, no zoom, no cost per shot and Kill or Stun modes,
 * carried with the generic carry model.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.ActorSystems;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class Phaser : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings
        {
            get
            {
                WeaponSetting weaponSettings = new WeaponSetting();

                weaponSettings.Damage = 520;
                weaponSettings.MaximumRange = 80;
                weaponSettings.MaximumZoom = 0;
                weaponSettings.Spread = 0.8;
                weaponSettings.CostPerShot = 0;
                weaponSettings.IsStealth = false;
                // Laser maps to a Burn death for humans and Incinerate for non-humans, and it can
                // also kill mummies. Its modes appear under the intensity submenu.
                weaponSettings.WeaponType = WeaponType.Laser;
                weaponSettings.AmmoTypes = AmmoType.Kill | AmmoType.Stun;
                weaponSettings.CarryModel = CarrySystem.GenericCarryModelName;
                return weaponSettings;
            }
        }
    }
}

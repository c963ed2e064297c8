/*
 * Configures a bullet pistol with 100 damage, range 60 and a cost of 8 per shot; it is the only
 * shown weapon that allows suicide.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class Pistol : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings
        {
			get {
				WeaponSetting weaponSettings = new WeaponSetting();

				weaponSettings.Damage=100;
				weaponSettings.MaximumRange=60;
				weaponSettings.MaximumZoom=0;
				weaponSettings.Spread=1;
				weaponSettings.CostPerShot=8;
				// Projectile weapons map to a Starve death for humans and a Normal death for
				// non-humans.
				weaponSettings.WeaponType=WeaponType.Projectile;
				weaponSettings.AmmoTypes=AmmoType.Bullet;
				weaponSettings.AllowSuicide=true;
				weaponSettings.CarryModel="homework";

				return weaponSettings;
			}
        }
    }
}

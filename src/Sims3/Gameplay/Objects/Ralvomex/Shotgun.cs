/*
 * Tunes the shotgun as a projectile weapon charging 20 per shot, whose ammo flags combine regular
 * and rubber bullets.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
	public class Shotgun : AbstractScopeWeapon
	{
		public override WeaponSetting WeaponSettings => new WeaponSetting
		{
			Damage = 160,
			MaximumRange = 30,
			MaximumZoom = 0,
			Spread = 3.5,
			CostPerShot = 20,
			WeaponType = WeaponType.Projectile,
			AmmoTypes = (AmmoType.Bullet | AmmoType.RubberBullet)
		};
	}
}

/*
 * Tunes the cannon as an explosive projectile weapon with blast radius 2 at 40 per shot; each
 * property read builds a new settings object.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
	public class Cannon : AbstractScopeWeapon
	{
		public override WeaponSetting WeaponSettings => new WeaponSetting
		{
			Damage = 600,
			MaximumRange = 75,
			MaximumZoom = 0,
			Spread = 2.0,
			BlastRadius = 2,
			CostPerShot = 40,
			WeaponType = WeaponType.Projectile,
			AmmoTypes = AmmoType.Explosive
		};
	}
}

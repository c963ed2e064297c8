/*
 * Tunes the flamethrower as a short-range incendiary weapon at 15 per shot; BlastRadius stays at
 * its default of zero.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
	public class FlameThrower : AbstractScopeWeapon
	{
		public override WeaponSetting WeaponSettings => new WeaponSetting
		{
			Damage = 450,
			MaximumRange = 20,
			MaximumZoom = 0,
			Spread = 3.0,
			CostPerShot = 15,
			WeaponType = WeaponType.Incendiary,
			AmmoTypes = AmmoType.Incendiary
		};
	}
}

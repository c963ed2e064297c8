/*
 * Tunes the taser as a stealth electric weapon costing 5 per shot, with ammo flags combining kill
 * and stun.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
	public class Taser : AbstractScopeWeapon
	{
		public override WeaponSetting WeaponSettings => new WeaponSetting
		{
			Damage = 80,
			MaximumRange = 20,
			MaximumZoom = 0,
			Spread = 1.0,
			CostPerShot = 5,
			IsStealth = true,
			WeaponType = WeaponType.Electric,
			AmmoTypes = (AmmoType.Kill | AmmoType.Stun)
		};
	}
}

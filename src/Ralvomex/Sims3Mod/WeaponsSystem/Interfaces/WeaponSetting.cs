/*
 * Plain mutable holder of one weapon's tuning values with public fields and no logic; only
 * CarryModel starts with a non-default value.
 */
namespace Ralvomex.Sims3Mod.WeaponsSystem.Interfaces
{
	public class WeaponSetting
	{
		public string CarryModel = "bills";
		public int MaximumZoom;
		public int MaximumRange;
		public int Damage;
		public double Spread;
		public int CostPerShot;
		public WeaponType WeaponType;
		public AmmoType AmmoTypes;
		public int BlastRadius;
		public bool IsStealth;

		public bool AllowDebugMode;
		public bool AllowSuicide;
	}
}

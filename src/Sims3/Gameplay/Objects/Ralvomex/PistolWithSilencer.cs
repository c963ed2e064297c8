/*
 * Pistol limited to Bullet ammo, so WeaponDamage is the full 100, it is lethal and not knockout,
 * and its default carry model "homework" also appears in SetCarryModel's menu; each read builds a
 * new settings object.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class PistolWithSilencer : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings
        {
            get
            {
                return new WeaponSetting
                {
                    Damage = 100,
                    MaximumRange = 60,
                    MaximumZoom = 0,
                    Spread = 1.0,
                    CostPerShot = 8,
                    IsStealth = true,
                    WeaponType = WeaponType.Projectile,
                    AmmoTypes = AmmoType.Bullet,
                    CarryModel = "homework"
                };
            }
        }
    }
}

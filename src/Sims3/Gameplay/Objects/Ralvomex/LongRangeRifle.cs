/*
 * Defines the long-range rifle, whose WeaponSettings getter returns a new object on each read. It
 * fires bullets only, with the most damage (300) and range (200) of the four weapons here, zoom 3,
 * spread 1.2, a cost of 25 per shot and IsStealth left unset.
 */
using Sims3.Gameplay.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class LongRangeRifle : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings
        {
            get
            {
                return new WeaponSetting
                {
                    Damage = 300,
                    MaximumRange = 200,
                    MaximumZoom = 3,
                    Spread = 1.2,
                    CostPerShot = 25,
                    WeaponType = WeaponType.Projectile,
                    AmmoTypes = AmmoType.Bullet,
                    CarryModel = "iceCreamCarton"
                };
            }
        }
    }
}

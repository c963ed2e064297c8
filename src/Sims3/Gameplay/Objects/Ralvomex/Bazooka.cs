/*
 * Defines a bazooka weapon by returning its fixed stats, explosive ammo and blast radius, which
 * the shared scope-weapon logic reads.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Sims3.Gameplay.Objects.Ralvomex
{
    public class Bazooka : AbstractScopeWeapon
    {
        public override WeaponSetting WeaponSettings {
            get {
                // A fresh WeaponSetting is built on each read, so changing the returned object
                // does not change later reads.
                return new WeaponSetting {
                    Damage      = 1000,
                    MaximumRange= 120,
                    MaximumZoom = 1,
                    Spread      = 1f,
                    BlastRadius = 10,
                    CostPerShot = 50,
                    WeaponType  = WeaponType.Misile
                    ,AmmoTypes   = AmmoType.Explosive
                };
            }
        }
    }
}

/*
 * Plain, non-flag list of weapon categories.
 */
namespace Ralvomex.Sims3Mod.WeaponsSystem.Interfaces
{
    public enum WeaponType
    {
        Projectile,
        Electric,
        Laser,
        Misile,
        Explosive,
        Incendiary,
        /// <summary>
        /// The explicit 10 restarts the numbering, so Meteor is 11 and Vampyrizer is 12, while the
        /// earlier members run from 0 to 5.
        /// </summary>
        Mummyfier=10,
        Meteor,
        Vampyrizer
    }
}

/*
 * Bit-flag ammo kinds, each a distinct power of two, so they combine: Bullet | Stun is 33.
 */
using System;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interfaces
{
    [Flags]
    public enum AmmoType
    {
        None = 0,
        Bullet = 1,
        RubberBullet = 2,
        SilverBullet = 4,
        TranqDart = 8,
        Kill = 16,
        Stun = 32,
        Arrow = 64,
        PoisonDart = 128,
        Explosive = 256,
        Incendiary = 512
    }
}

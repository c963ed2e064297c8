using System;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Interfaces;

namespace Ralvomex.Example
{
    // The game's objects that the mod knows only by an interface: plain ones for the example world.

    public class Fireworks : GameObject, IFireWorksBigBooms
    {
        public bool Launched;

        public bool IsIdle()
        {
            return !Launched;
        }

        public void LaunchWithoutSim(bool playSound)
        {
            Launched = true;
            Console.WriteLine(ToTooltipString() + " launches");
        }
    }

    public class Sculpture : GameObject, ISculpture
    {
    }

    public class InsectTerrarium : GameObject, IHazInsect
    {
    }
}

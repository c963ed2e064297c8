/*
 * Sim-specific shot record: it exposes the hit object as a Sim, names it by the Sim's own name,
 * and reports it killed once energy reaches zero, with starting hit points taken from the base
 * class's hunger-based calculation.
 */
using Sims3.Gameplay.Actors;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Core
{
    public class ShotSimInfo : ShotObjectInfo
    {
        #region Properties

        public Sim ShotSim
        {
            get
            {
                // Null if ShotObject is not a Sim.
                return ShotObject as Sim;
            }
        }

        public override string Name
        {
            get
            {
                string name = "";
                if (ShotSim != null)
                {
                    name = ShotSim.Name;
                }
                return name;
            }
        }

        public bool IsKilled
        {
            get
            {
                // Since Energy never goes below zero, this is true exactly when Energy is 0.
                return Energy <= 0.0;
            }
        }

        #endregion

        #region Constructors

        public ShotSimInfo(Sim sim) : base(sim)
        {
        }

        #endregion
    }
}

/*
 * Makes a Sim pass out for a timed span, reusing the pass-out interaction as a base class. Run
 * picks an animation state machine by species and age and sends a fall-asleep event. It then holds
 * the loop for a fixed duration and plays the exit animation. Both the definition test and the
 * instance test refuse actors who are already asleep.
 */
using Sims3.Gameplay.Actors;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Interactions;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.EventSystem;
using Sims3.Gameplay;
using Sims3.SimIFace;
using Sims3.Gameplay.Situations;
using Sims3.Gameplay.Objects.Stereos;
using Sims3.Gameplay.Positions;
using Sims3.Gameplay.Objects.RabbitHoles;
using Sims3.Gameplay.UI;
using Sims3.UI;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
    internal sealed class Faint : BuffExhausted.PassOut
	{
		#region Public Fields
		/// <summary>
		/// The "new" modifier hides the base class's Singleton, so this class's definition is the
		/// one registered.
		/// </summary>
		public new static readonly InteractionDefinition Singleton = new FaintDefinition();
		#endregion Public Fields

        #region Definitions
        private sealed class FaintDefinition : InteractionDefinition<Sim, Sim, Faint>
		{
			protected override bool Test(Sim a, Sim target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
			{
				// The definition only refuses sleeping actors. The instance Test below also
				// refuses actors whose current interaction is a sleep.
				return !a.IsSleeping;
			}
		}
        #endregion Definitions

        #region Protected Methods
        protected override bool Run()
        {
            StandardEntry();
            if (Actor.IsHuman)
            {
                if (Actor.SimDescription.ChildOrAbove)
                {
                    EnterStateMachine("PassOut", "Enter", "x");
                    // Teens and above get the knocked-out variant; children get false.
                    SetParameter("isKnockedOut", Actor.SimDescription.TeenOrAbove);
                    AnimateSim("PassOut");
                    AnimateSim("SleepLoop");
                }
                else
                {
                    // Below child age the Sleep machine is used, with the actor bound as "y"
                    // rather than "x". The exit branch later relies on that binding.
                    EnterStateMachine("Sleep", "Enter", "y");
                    SetActor("y", Actor);
                    Animate("y", "Sleep");
                }
            }
            else if (Actor.IsHorse)
            {
                EnterStateMachine("HorseSleep", "Enter", "x");
                AnimateSim("PassOut");
                AnimateSim("SleepLoop");
            }
            else if (Actor.IsCat || Actor.IsADogSpecies)
            {
                EnterStateMachine("PetPassOut", "Enter", "x");
                AnimateSim("PassOutLoop");
            }
            else
            {
                // Returns false without animating for any actor that is not human, horse, cat or
                // dog species.
                return false;
            }
            EventTracker.SendEvent(EventTypeId.kFallAsleep, Actor);
            float kTimeToPassOut = 15;
            // The loop runs for 15 units and then ends with TimeOut; its result becomes the return
            // value of Run.
            bool result = DoTimedLoop(kTimeToPassOut, ExitReason.TimeOut);
            // Child-or-above actors exit through AnimateSim on the machine they entered; younger
            // actors exit through the "y" actor bound in the Sleep branch.
            if (Actor.SimDescription.ChildOrAbove)
            {
                AnimateSim("Exit");
            }
            else
            {
                Animate("y", "Exit");
            }
            StandardExit();
            return result;
        }
        #endregion Protected Methods

        #region Public Methods
        public override bool Test()
        {
            // Also refuses an actor whose current interaction implements ISleeping, even if the
            // Sim is not yet flagged as sleeping.
            if (Actor.IsSleeping || (Actor.CurrentInteraction != null && Actor.CurrentInteraction is ISleeping))
                return false;
            return true;
        }
        #endregion Public Methods
	}
}

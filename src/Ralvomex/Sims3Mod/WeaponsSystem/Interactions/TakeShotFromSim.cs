/*
 * Offers a shoot option that a sim uses on itself while holding a scope weapon. The definition's
 * Test shows the option only when the target holds such a weapon, reports carrying it, is child
 * age or older, and is the actor itself whenever an actor is given. CreateInstance attaches the
 * weapon-holding posture's preconditions to each instance. When chosen, Run finds the held weapon
 * again and passes it, with the interaction's priority, to Shoot.AddShootInteraction, whose result
 * becomes Run's result.
 */
using System;

using Sims3.Gameplay;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActiveCareer.ActiveCareers;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.EventSystem;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Social;
using Sims3.Gameplay.Objects;
using Sims3.Gameplay.Objects.Decorations;
using Sims3.Gameplay.Objects.Entertainment;
using Sims3.Gameplay.Objects.Fun;
using Sims3.Gameplay.Objects.Sculptures;
using Sims3.Gameplay.Objects.Miscellaneous;
using Sims3.Gameplay.Objects.Electronics;
using Sims3.Gameplay.Objects.Gardening;
using Sims3.Gameplay.Objects.Lighting;
using Sims3.Gameplay.Objects.ScubaDiving;
using Sims3.Gameplay.Objects.Appliances;
using Sims3.Gameplay.OpportunitySystem;
using Sims3.Gameplay.Postcards;
using Sims3.Gameplay.Moon;
using Sims3.SimIFace;
using Sims3.UI;
using Sims3.Gameplay.Skills;
using Sims3.Store;
using Sims3.Store.Objects;
using Sims3.Store.Gallery;

using Ralvomex;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
    public class TakeShotFromSim : ImmediateInteraction<Sim, Sim>
    {
        protected override bool Run()
        {
            // Whenever the right hand holds anything, that object is used and the left hand is
            // never checked; any object that is not an AbstractScopeWeapon becomes null.
            AbstractScopeWeapon firearm = (Target.GetObjectInRightHand() ?? Target.GetObjectInLeftHand()) as AbstractScopeWeapon;

            // With no weapon, the && stops evaluation, so no shoot interaction is queued and Run
            // returns false.
            return firearm != null && Shoot.AddShootInteraction(Target, firearm, GetPriority());
        }

        [DoesntRequireTuning]
        internal sealed class Definition : ImmediateInteractionDefinition<Sim, Sim, TakeShotFromSim>
        {
            protected override InteractionInstance CreateInstance(ref InteractionInstanceParameters parameters)
            {
                InteractionInstance instance = base.CreateInstance(ref parameters);
                // Every instance this definition creates takes its posture preconditions from
                // HoldWeaponPosture.
                instance.PosturePreconditions = HoldWeaponPosture.GetPreConditions();

                return instance;
            }

            protected override string GetInteractionName(Sim actor, Sim target, InteractionObjectPair interaction)
            {
                // The " 2" suffix is appended after localization, so it appears unchanged in every
                // language.
                return LocalizationUtils.LocalizeString("ScopeWeapon", "Shoot")+" 2";
            }
		
            protected override bool Test(Sim a, Sim target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
		    {
                bool result = false;
                try
                {
                    if(target != null)
                    {
                        AbstractScopeWeapon firearm = (target.GetObjectInRightHand() ?? target.GetObjectInLeftHand()) as AbstractScopeWeapon;
                        
                        if(firearm != null)
                        {
                            // Having the weapon in hand is not enough on its own; it must also
                            // report that this target is carrying it.
                            result = firearm.IsBeingCarried(target);
                        }
                        // When an actor is given, it must also be the target: a sim shoots only
                        // from its own menu.
                        if (a != null)
                        {
                            result = result && (a.ObjectId == target.ObjectId);
                        }
                        result = result && target.SimDescription.ChildOrAbove;
                    }
                }
                catch (Exception exc)
                {
				    // Errors are reported through ExceptionHandler and do not escape Test; result
				    // keeps whatever value it had when the exception was thrown.
				    ExceptionHandler.ShowErrorMessage("TakeShotFromSim.Test", exc);
                }
				return result;
		    }
        }

        public static readonly InteractionDefinition Singleton = new Definition();
    }
}

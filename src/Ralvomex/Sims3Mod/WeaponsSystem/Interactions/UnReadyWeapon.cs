using Sims3.SimIFace;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Actors;
using System.Collections.Generic;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Sims3.Gameplay.ActorSystems;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.Objects.RabbitHoles;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
    /// <summary>
    /// Initial Object State: Sim is holding the weapon and is doing something.
    /// 
    /// Transitions:
    /// Possible Initial Posture Prerequisite: Sim can be holding a weapon and doing something at the same time.
    /// </summary>
    public class UnReadyWeapon : Interaction<Sim, Sim>
    {
        #region Public Fields
        public static readonly InteractionDefinition Singleton = new Definition();
        #endregion Public Fields
        
        #region Definitions
        [DoesntRequireTuning]
        internal sealed class Definition : InteractionDefinition<Sim, Sim, UnReadyWeapon>
        {
            protected override InteractionInstance CreateInstance(ref InteractionInstanceParameters parameters)
            {
                InteractionInstance interactionInstance = base.CreateInstance(ref parameters);
                interactionInstance.PosturePreconditions = HoldWeaponPosture.GetPreConditions();
                return interactionInstance;
            }

            protected override string GetInteractionName(Sim a, Sim target, InteractionObjectPair interaction)
            {
                if (PutInInventory.Singleton == null)
                    return LocalizationUtils.LocalizeString("Generic", "UnReadyWeapon?");
                return PutInInventory.Singleton.GetInteractionName(a, target, new InteractionObjectPair(PutInInventory.Singleton, target));
            }

            protected override bool Test(Sim actor, Sim target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
            {
                if (target.InInventory)
                    return false;
                if (actor != null)
                    return (actor.GetObjectInRightHand() ?? actor.GetObjectInLeftHand()) != null;
                return false;
            }
        }
        #endregion Definitions

        #region Protected Methods
        protected override bool Run()
        {
            try
            {
                base.SetPriority(InteractionPriorityLevel.Maximum);
                CarrySystem.PutInSimInventory(base.Actor);

                Posture posture = Actor.Posture;

                while (posture != null)
                {
                    if (posture is HoldWeaponPosture)
                    {
                        Actor.PopPosture();
                        break;
                    }

                    if (posture.PreviousPosture is HoldWeaponPosture)
                    {
#if DEBUG
                        ExceptionHandler.ShowDebugMessage("UnReadyWeapon.Run()", "Posture found in Stack - caling OnExit", false);
#endif
                        if (posture.PreviousPosture.CommodityInteractionMap != null)
                            posture.PreviousPosture.CommodityInteractionMap.RemovePosture(posture);
                        posture.PreviousPosture.OnExitPosture();
                        posture.PreviousPosture = posture.PreviousPosture.PreviousPosture;
                        break;
                    }
                    else
                    {
                        posture = posture.PreviousPosture;
                    }
                }
                Actor.BuffManager.RemoveElement((BuffNames)344525470628757824L);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ShowErrorMessage("UnReadyWeapon interaction", ex);
            }
            return true;
        }
        #endregion Protected Methods
    }
}

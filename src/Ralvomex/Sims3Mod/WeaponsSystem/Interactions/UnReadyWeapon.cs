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
        public static readonly InteractionDefinition Singleton = (InteractionDefinition) new Definition();
        #endregion Public Fields
        
        #region Definitions
        [DoesntRequireTuning]
        internal sealed class Definition : Sims3.Gameplay.Interactions.InteractionDefinition<Sims3.Gameplay.Actors.Sim, Sims3.Gameplay.Actors.Sim, UnReadyWeapon>
        {
            protected override global::Sims3.Gameplay.Interactions.InteractionInstance CreateInstance(ref Sims3.Gameplay.Interactions.InteractionInstanceParameters parameters)
            {
                Sims3.Gameplay.Interactions.InteractionInstance interactionInstance = base.CreateInstance(ref parameters);
                interactionInstance.PosturePreconditions = global::Ralvomex.Sims3Mod.WeaponsSystem.Core.HoldWeaponPosture.GetPreConditions();
                return interactionInstance;
            }

            protected override string GetInteractionName(Sims3.Gameplay.Actors.Sim a, Sims3.Gameplay.Actors.Sim target, Sims3.Gameplay.Autonomy.InteractionObjectPair interaction)
            {
                if (Sims3.Gameplay.ActorSystems.PutInInventory.Singleton == null)
                    return global::Ralvomex.Sims3Mod.WeaponsSystem.Utilities.LocalizationUtils.LocalizeString("Generic", "UnReadyWeapon?", new object[0]);
                return Sims3.Gameplay.ActorSystems.PutInInventory.Singleton.GetInteractionName((Sims3.Gameplay.Interfaces.IActor)a, (Sims3.Gameplay.Interfaces.IGameObject)target, new Sims3.Gameplay.Autonomy.InteractionObjectPair(Sims3.Gameplay.ActorSystems.PutInInventory.Singleton, (Sims3.Gameplay.Interfaces.IGameObject)target));
            }

            protected override bool Test(Sims3.Gameplay.Actors.Sim actor, Sims3.Gameplay.Actors.Sim target, bool isAutonomous, ref Sims3.SimIFace.GreyedOutTooltipCallback greyedOutTooltipCallback)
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

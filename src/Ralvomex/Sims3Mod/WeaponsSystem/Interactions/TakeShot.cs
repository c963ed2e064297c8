/*
 * Gives a weapon a Shoot action that can be picked while the weapon is carried or from a Sim's
 * inventory. The action queues the actual shooting through Shoot.AddShootInteraction at this
 * interaction's priority. The Definition needs the hold-weapon posture. Its Test works out who
 * wields the weapon: the inventory owner when the weapon is stowed, otherwise the carrying Sim,
 * with a child-or-older check on top. Run and RunFromInventory find the actor the same way before
 * queueing. Each step catches exceptions, reports them through ExceptionHandler.ShowErrorMessage
 * and returns false instead of passing them on.
 */
using System;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Objects.Appliances;
using Sims3.SimIFace;
using Sims3.UI;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
    public class TakeShot : Interaction<Sim, AbstractScopeWeapon>
    {
        public static readonly InteractionDefinition Singleton = new Definition();

        [DoesntRequireTuning]
        internal sealed class Definition
            : InteractionDefinition<Sim, AbstractScopeWeapon, TakeShot>
        {
            protected override InteractionInstance CreateInstance(ref InteractionInstanceParameters parameters)
            {
                InteractionInstance instance = base.CreateInstance(ref parameters);
                instance.PosturePreconditions = HoldWeaponPosture.GetPreConditions();
                return instance;
            }

            protected override string GetInteractionName(Sim a, AbstractScopeWeapon target, InteractionObjectPair interaction)
            {
                return LocalizationUtils.LocalizeString("ScopeWeapon", "Shoot");
            }

            protected override bool Test(Sim a, AbstractScopeWeapon target, bool isAutonomous,
                                         ref GreyedOutTooltipCallback greyedOutTooltipCallback)
            {
                var result = false;

                try
                {
                    // For a stowed weapon, any Sim that owns the inventory passes, even one other
                    // than the supplied actor. A missing actor is replaced by that owner before
                    // the age check.
                    if (target.InInventory)
                    {
                        var sim = target.ItemComp.InventoryParent.Owner as Sim;
                        if (sim != null)
                        {
                            result = true;
                            if (a == null)
                            {
                                a = sim;
                            }
                        }
                    }
                    else
                    {
                        if (a == null && target.Parent != null && target.Parent is Sim)
                        {
                            a = target.Parent as Sim;
                        }
                        // A carried weapon passes only if the actor, supplied or taken from the
                        // parent, is actually carrying it.
                        if (a != null && target.IsBeingCarried(a))
                        {
                            result = true;
                        }
                    }

                    // When a is still null, both branches have left result false, so skipping the
                    // age check cannot let a missing actor pass.
                    if (a != null)
                    {
                        result = result && a.SimDescription.ChildOrAbove;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ShowErrorMessage("TakeShot.Test", ex);
                }
                return result;
            }
        }

        protected override bool Run()
        {
            var result = false;
            try
            {
                // This is the same parent fallback as Test, so Run finds the same Sim that the
                // test accepted.
                if (Actor == null && Target.Parent != null && Target.Parent is Sim)
                {
                    Actor = Target.Parent as Sim;
                }
                // GetPriority passes this interaction's priority on to the queued shot.
                result = Shoot.AddShootInteraction(Actor, Target, GetPriority());
            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowErrorMessage("TakeShot.Run()", ex);
            }
            return result;
        }

        protected override bool RunFromInventory()
        {
            var result = false;
            try
            {
                // RunFromInventory always takes the inventory owner as the actor. If that owner is
                // not a Sim, the cast gives null and the null is passed on.
                Actor = Target.ItemComp.InventoryParent.Owner as Sim;
                result = Shoot.AddShootInteraction(Actor, Target, GetPriority());
            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowErrorMessage("TakeShot.RunFromInventory()", ex);
            }
            return result;
        }
    }
}

/*
 * Lets the Sim carrying a scope weapon use it on themselves, and passes the death to KillSim.Kill,
 * whose result becomes the interaction's result. The Definition builds instances that need the
 * hold-weapon posture. Its Test lets the action through only when three things hold: the weapon is
 * carried by the acting Sim, that Sim is a child or older, and the weapon's settings allow it or
 * the weapon is in debug mode. Run takes the acting Sim from the weapon's parent, and
 * RunFromInventory takes it from the inventory owner, before either calls KillSim.Kill.
 */
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Objects.Appliances;
using Sims3.SimIFace;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.EAOverride;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
    public class CommitSuicide : Interaction<Sim, AbstractScopeWeapon>
    {
        public static readonly InteractionDefinition Singleton = new Definition();

        [DoesntRequireTuning]
        internal sealed class Definition : InteractionDefinition<Sim, AbstractScopeWeapon, CommitSuicide>
        {
            protected override InteractionInstance CreateInstance(ref InteractionInstanceParameters parameters)
            {
                InteractionInstance instance = base.CreateInstance(ref parameters);
                // The Sim must reach the posture from HoldWeaponPosture before Run starts.
                instance.PosturePreconditions = HoldWeaponPosture.GetPreConditions();
                return instance;
            }

            protected override string GetInteractionName(Sim a, AbstractScopeWeapon target,
                                                         InteractionObjectPair interaction)
            {
                return Utilities.LocalizationUtils.LocalizeString("ScopeWeapon", "CommitSuicide");
            }

            protected override bool Test(Sim a, AbstractScopeWeapon target, bool isAutonomous,
                                         ref GreyedOutTooltipCallback greyedOutTooltipCallback)
            {
                // With no actor given, the Sim the weapon is parented to is used. A null or
                // non-Sim parent leaves a null, and the next check rejects it.
                if (a == null && target.Parent != null && target.Parent is Sim)
                {
                    a = target.Parent as Sim;
                }

                if (a == null || !target.IsBeingCarried(a))
                {
                    return false;
                }

                return a.SimDescription.ChildOrAbove && (target.WeaponSettings.AllowSuicide || target.isInDebugMode);
            }
        }

        protected override bool Run()
        {
            if (Actor == null && Target.Parent != null && Target.Parent is Sim)
            {
                Actor = Target.Parent as Sim;
            }
            return KillSim.Kill(Actor, Target);
        }

        protected override bool RunFromInventory()
        {
            // The cast yields null when the inventory's owner is not a Sim.
            Actor = Target.ItemComp.InventoryParent.Owner as Sim;
            return KillSim.Kill(Actor, Target);
        }
    }
}

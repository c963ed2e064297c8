/*
 * Toggles a weapon's debug mode from an immediate menu action that needs the hold-weapon posture.
 * The action is offered only when the weapon's settings allow debug mode. The new state is copied
 * into ExceptionHandler.IsDebugMessageActive. Debug mode also lets CommitSuicide pass its test
 * without AllowSuicide, and it unlocks the SetWeaponType menu. Turning debug mode on shows the
 * actor a debug notification with the system version, if the actor is selectable.
 */
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.Interactions;
using Sims3.SimIFace;
using static Sims3.UI.StyledNotification;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
    internal sealed class SetDebug : ImmediateInteraction<Sim, AbstractScopeWeapon>
    {
        public static readonly InteractionDefinition Singleton = new Definition();

        private sealed class Definition : ImmediateInteractionDefinition<Sim, AbstractScopeWeapon, SetDebug>
        {
            protected override InteractionInstance CreateInstance(ref InteractionInstanceParameters parameters)
            {
                InteractionInstance instance = base.CreateInstance(ref parameters);
                instance.PosturePreconditions = HoldWeaponPosture.GetPreConditions();
                return instance;
            }

            protected override string GetInteractionName(Sim a, AbstractScopeWeapon target,
                                                         InteractionObjectPair interaction)
            {
                // The label names what picking it will do: "Off" while the weapon is already in
                // debug mode.
                return (target.isInDebugMode) ? "Set Debug Mode Off" : "Set Debug Mode On";
            }

            protected override bool Test(Sim a, AbstractScopeWeapon target, bool isAutonomous,
                                         ref GreyedOutTooltipCallback greyedOutTooltipCallback)
            {
                return target.WeaponSettings.AllowDebugMode;
            }
        }

        protected override bool Run()
        {
            Target.isInDebugMode = !Target.isInDebugMode;
            // The flag is set through the type name, so it is shared by all weapons and the last
            // toggled weapon decides it. Turning one weapon off silences debug messages even while
            // another weapon is still in debug mode.
            ExceptionHandler.IsDebugMessageActive = Target.isInDebugMode;

            if (Target.isInDebugMode)
            {
                Actor.ShowTNSIfSelectable("Debug mode on!\n Weapon's System v" + VersionInfo.Version, NotificationStyle.kDebugAlert,
                                            Target.ObjectId);
            }
            return true;
        }
    }
}

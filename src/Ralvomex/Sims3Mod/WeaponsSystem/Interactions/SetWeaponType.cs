/*
 * Builds a submenu with one entry for each WeaponType value; picking an entry sets the weapon's
 * CurrentWeaponType to that value. The Singleton carries no chosen type. Its AddInteractions
 * expands it into one Definition per enum value, and each of those stores its value in TargetType.
 * Run reads that value back by casting the running interaction's definition. Entries are offered
 * only while the weapon is in debug mode, and a debug notification confirms the change.
 */
using System;
using System.Collections.Generic;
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
    public class SetWeaponType : ImmediateInteraction<Sim, AbstractScopeWeapon>
    {
        public static readonly InteractionDefinition Singleton = new Definition();

        private sealed class Definition
            : ImmediateInteractionDefinition<Sim, AbstractScopeWeapon, SetWeaponType>
        {
            public WeaponType TargetType;

            public Definition() {}

            public Definition(WeaponType targetType) : this()
            {
                TargetType = targetType;
            }

            protected override void AddInteractions(InteractionObjectPair iop, Sim actor, AbstractScopeWeapon target,
                                                    List<InteractionObjectPair> results)
            {
                // Example: an enum with three values yields three entries. Each entry is labelled
                // by localizing its value's name under the WeaponType group.
                foreach (WeaponType weaponType in Enum.GetValues(typeof(WeaponType)))
                {
                    results.Add(new InteractionObjectPair(new Definition(weaponType), target));
                }
            }

            public override string[] GetPath(bool isFemale)
            {
                // Every entry returns the same one-element path, so they all nest under one
                // localized WeaponType submenu.
                return new[] { LocalizationUtils.LocalizeString("WeaponType", "WeaponTypeMenu") };
            }

            protected override string GetInteractionName(Sim a, AbstractScopeWeapon target,
                                                         InteractionObjectPair interaction)
            {
                return LocalizationUtils.LocalizeString("WeaponType", TargetType.ToString());
            }

            protected override bool Test(Sim a, AbstractScopeWeapon target, bool isAutonomous,
                                         ref GreyedOutTooltipCallback greyedOutTooltipCallback)
            {
                return target.isInDebugMode;
            }
        }

        protected override bool Run()
        {
            // The cast recovers the expanded definition picked from the menu. Its TargetType is
            // the value to apply.
            var myDef = InteractionDefinition as Definition;
            Target.CurrentWeaponType = myDef.TargetType;
            // This repeats Test's condition, so the notification shows whenever the action could
            // be offered.
            if (Target.isInDebugMode)
            {
                Actor.ShowTNSIfSelectable("Changed WeaponType to " +
                                          LocalizationUtils.LocalizeString("WeaponType", Target.CurrentWeaponType.ToString()),
                                          NotificationStyle.kDebugAlert, Target.ObjectId);
            }
            return true;
        }
    }
}

/*
 * Lets a Sim switch a weapon's current ammo type from a pie menu. The Singleton definition only
 * acts as a template: AddInteractions creates one Definition per allowed ammo type, and each
 * stores its ammo type and the weapon type. Run reads the chosen definition and copies its ammo
 * type onto the weapon. In debug mode every ammo type is offered and a notification confirms the
 * change.
 */
using System;
using System.Collections.Generic;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Utilities;
using Sims3.Gameplay.Abstracts;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Interactions;
using Sims3.SimIFace;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Sims3.Gameplay.Core;
using Sims3.Gameplay;
using Sims3.UI;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
    public class SetAmmoType : ImmediateInteraction<Sim, AbstractScopeWeapon>
    {
        public static readonly InteractionDefinition Singleton = new Definition();

        protected override bool Run()
        {
            // This is the per-entry definition built in AddInteractions, which holds the
            // TargetType the player picked.
            Definition definition = this.InteractionDefinition as Definition;

            this.Target.CurrentAmmoType = definition.TargetType;

            // The notification appears only in debug mode; normal switches are silent.
            if (this.Target.isInDebugMode)
                this.Actor.ShowTNSIfSelectable("Changed AmmoType to " + LocalizationUtils.LocalizeString("AmmoType", this.Target.CurrentAmmoType.ToString()),
                    StyledNotification.NotificationStyle.kGameMessageNegative, this.Target.ObjectId);

            return true;
        }

        private sealed class Definition : ImmediateInteractionDefinition<Sim, AbstractScopeWeapon, SetAmmoType>
        {
            public AmmoType TargetType;
            /// <summary>
            /// Only used by GetPath to choose the submenu label.
            /// </summary>
            WeaponType weaponType;


            public Definition()
            {
            }
            public Definition(AmmoType ammoType, WeaponType weaponType)
                : this()
            {
                this.TargetType = ammoType;
                this.weaponType = weaponType;
            }

            protected override void AddInteractions(InteractionObjectPair iop, Sim actor, AbstractScopeWeapon target, List<InteractionObjectPair> results)
            {
                foreach (AmmoType ammoType in Enum.GetValues(typeof(AmmoType)))
                {
                    // None must be skipped: any value & 0 equals 0, so the flag test would
                    // otherwise always offer it.
                    if (ammoType == AmmoType.None)
                        continue;

                    // This is a flag test. AmmoTypes = Kill | Stun produces two entries, Kill and
                    // Stun; debug mode adds every non-None value.
                    if ((target.WeaponSettings.AmmoTypes & ammoType) == ammoType || target.isInDebugMode)
                        results.Add(new InteractionObjectPair(new Definition(ammoType, target.CurrentWeaponType), target));
                }
            }

            public override string[] GetPath(bool isFemale)
            {
                // Electric and Laser weapons list the choices under an intensity submenu; all
                // other weapons use the ammo type submenu.
                if (this.weaponType == WeaponType.Electric || this.weaponType == WeaponType.Laser)
                    return new string[] { LocalizationUtils.LocalizeString("AmmoType", "IntensityMenu") };

                return new string[] { LocalizationUtils.LocalizeString("AmmoType", "AmmoTypeMenu") };
            }

            protected override string GetInteractionName(Sim a, AbstractScopeWeapon target, InteractionObjectPair interaction)
            {
                // The enum name doubles as the localization key, for example "Kill" under
                // "AmmoType".
                return LocalizationUtils.LocalizeString("AmmoType", this.TargetType.ToString());
            }

            protected override bool Test(Sim a, AbstractScopeWeapon target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
            {
                int ammoTypeCount = 0;

                foreach (AmmoType ammoType in Enum.GetValues(typeof(AmmoType)))
                {
                    if (ammoType == AmmoType.None)
                        continue;

                    if ((target.WeaponSettings.AmmoTypes & ammoType) == ammoType)
                        ammoTypeCount++;
                }

                // The menu is hidden when the weapon allows at most one ammo type, unless it is in
                // debug mode. For example, Bullet alone counts 1, so the test returns false.
                return ammoTypeCount > 1 || target.isInDebugMode;
            }
        }
    }
}

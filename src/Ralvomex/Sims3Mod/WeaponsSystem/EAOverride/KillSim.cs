/*
 * Turns a weapon hit into a death for the target Sim by queuing the game's Urnstone.KillSim
 * interaction. The weapon-based Kill first picks a DeathType from the target's state: swimming,
 * vampire, mummy, SimBot, or else human versus non-human by weapon type. For vampires, mummies and
 * SimBots it picks only specific weapon or ammo combinations, and any other combination leaves the
 * type at None. It then passes the result to the DeathType overload, which runs MyValidateKill
 * before queuing the death. A true result means a death interaction was queued or a meteor event
 * was fired; false means nothing was started.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.CAS;
using Sims3.Gameplay.Objects.Miscellaneous;
using Sims3.Gameplay.Objects;
using Sims3.Gameplay.Services;
using Sims3.Gameplay.Interactions;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Sims3.Gameplay.Sound.UI;
using Sims3.SimIFace;
using Sims3.Gameplay.Objects.Electronics;
using Sims3.UI;

namespace Ralvomex.Sims3Mod.WeaponsSystem.EAOverride
{
    class KillSim
    {
        /// <summary>
        /// Minor change from origin: (Don't modify the original, that way it would not self-correct upon new patches.)
        /// Grim Reaper Special Case - ask for confirmation before killing the Grim Reaper
        /// </summary>
        private static bool MyValidateKill(Sim targetSim)
        {
            bool isValidKill = true;
            // A Grim Reaper target skips the ghost, dead, age and job checks below, and the
            // player's answer in the accept/cancel dialog alone decides the result.
            if (targetSim.Service is GrimReaper)
            {
                isValidKill = AcceptCancelDialog.Show(LocalizationUtils.LocalizeString("Generic","KillDeathWarning"));
            }
            else if (targetSim.SimDescription.IsGhost || targetSim.SimDescription.IsDead || targetSim.SimDescription.ToddlerOrBelow || targetSim.InteractionQueue.HasInteractionOfType(Urnstone.KillSim.Singleton) || (ServiceSituation.IsSimOnJob(targetSim) && !targetSim.SimDescription.CanBeKilledOnJob))
            {
                // Rejects ghosts, the dead, toddlers and younger, Sims with a kill interaction
                // already queued, and on-job Sims whose description forbids being killed on the
                // job.
                isValidKill = false;
            }
            return isValidKill;
        }

        /// <summary>
        /// Map Weapon type to DeathType and kill the Sim out.
        /// </summary>
        internal static bool Kill(Sim target, AbstractScopeWeapon weapon)
        {
            // None acts as a "no mapping" marker; it is checked after the branches so that
            // unmatched combinations return false.
            SimDescription.DeathType deathType = SimDescription.DeathType.None;
            WeaponType weaponType = weapon.CurrentWeaponType;
            AmmoType ammoType = weapon.CurrentAmmoType;

            // This check comes first, so a Sim in a pool always drowns, whatever the weapon or
            // whether it is also a vampire, mummy or SimBot.
            if (target.Posture is Sims3.Gameplay.Pools.SwimmingInPool)
            {
                deathType = SimDescription.DeathType.Drown;
            }
            else if (target.SimDescription.IsVampire)
            {
                // Vampires die only to Arrow ammo. With any other ammo, for example Bullet,
                // deathType stays None and Kill returns false.
                if (ammoType == AmmoType.Arrow)
                {
                    // The death type depends on whether ProductVersion.EP3 is installed: BolterBug
                    // if it is, otherwise Burn.
                    if (GameUtils.IsInstalled(ProductVersion.EP3))
                        deathType = SimDescription.DeathType.BolterBug;
                    else
                        deathType = SimDescription.DeathType.Burn;
                }
            }
            else if (target.SimDescription.IsTombMummy || target.SimDescription.IsMummy)
            {
                // Mummies die only to Incendiary or Laser weapons, both as Burn; other weapons
                // leave None.
                if (weaponType == WeaponType.Incendiary || weaponType == WeaponType.Laser)
                {
                    deathType = SimDescription.DeathType.Burn;
                }
            }
            else if (target.IsSimBot)
            {
                if (weaponType == WeaponType.Electric)
                {
                    // SimBots die only to Electric weapons; any other weapon type leaves None.
                    deathType = SimDescription.DeathType.Electrocution;
                }
            }
            else
            {
                // For non-humans, Projectile and Electric give a Normal death and Laser gives
                // Incinerate. For humans the same weapons give Starve, Electrocution and Burn.
                if (!target.SimDescription.IsHuman)
                {
                    switch (weaponType)
                    {
                        case WeaponType.Projectile:
                            deathType = SimDescription.DeathType.Normal;
                            break;
                        case WeaponType.Electric:
                            deathType = SimDescription.DeathType.Normal;
                            break;
                        case WeaponType.Laser:
                            deathType = SimDescription.DeathType.Incinerate;
                            break;
                        case WeaponType.Incendiary:
                            deathType = SimDescription.DeathType.Burn;
                            break;
                        case WeaponType.Explosive:
                            deathType = SimDescription.DeathType.Meteor;
                            break;
                        case WeaponType.Misile:
                            deathType = SimDescription.DeathType.Meteor;
                            break;
                        case WeaponType.Mummyfier:
                            deathType = SimDescription.DeathType.MummyCurse;
                            break;
                        case WeaponType.Meteor:
                            // With ProductVersion.EP2 installed, no death interaction is queued.
                            // An outdoor target has its queue cleared, is routed to its own
                            // position and has a meteor event fired there, which returns true. An
                            // indoor target returns false. Without EP2 the code falls back to the
                            // Meteor death type.
                            if (GameUtils.IsInstalled(ProductVersion.EP2)) {
                                if (target.IsOutside)
                                {
                                    target.InteractionQueue.CancelAllInteractions();
                                    target.RouteToPoint(target.Position);
                                    Meteor.TriggerMeteorEvent(target.Position, false);
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                deathType = SimDescription.DeathType.Meteor;
                            }
                            break;
                        case WeaponType.Vampyrizer:
                            deathType = SimDescription.DeathType.BolterBug;
                            break;
                        default:
                            // Any weapon type not listed gives a non-human a Normal death, so this
                            // branch never leaves None.
                            deathType = SimDescription.DeathType.Normal;
                            break;
                    }
                }
                else
                {
                    // The human mapping mirrors the non-human one apart from Projectile, Electric,
                    // Laser and the default.
                    switch (weaponType)
                    {
                        case WeaponType.Projectile:
                            deathType = SimDescription.DeathType.Starve;
                            break;
                        case WeaponType.Electric:
                            deathType = SimDescription.DeathType.Electrocution;
                            break;
                        case WeaponType.Laser:
                            deathType = SimDescription.DeathType.Burn;
                            break;
                        case WeaponType.Incendiary:
                            deathType = SimDescription.DeathType.Burn;
                            break;
                        case WeaponType.Explosive:
                            deathType = SimDescription.DeathType.Meteor;
                            break;
                        case WeaponType.Misile:
                            deathType = SimDescription.DeathType.Meteor;
                            break;
                        case WeaponType.Mummyfier:
                            deathType = SimDescription.DeathType.MummyCurse;
                            break;
                        case WeaponType.Meteor:
                            if (GameUtils.IsInstalled(ProductVersion.EP2))
                            {
                                if (target.IsOutside)
                                {
                                    target.InteractionQueue.CancelAllInteractions();
                                    target.RouteToPoint(target.Position);
                                    Meteor.TriggerMeteorEvent(target.Position, false);
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                deathType = SimDescription.DeathType.Meteor;
                            }
                            break;
                        case WeaponType.Vampyrizer:
                            deathType = SimDescription.DeathType.BolterBug;
                            break;
                        default:
                            // Unlisted weapon types give humans an OldAge death.
                            deathType = SimDescription.DeathType.OldAge;
                            break;
                    }
                }
            }
            // None can only reach this point from the vampire, mummy or SimBot branches, because
            // both species switches always set a type or return.
            if (deathType == SimDescription.DeathType.None) // Not configured above
                return false;

            // Goes through the DeathType overload so that validation and queuing happen in one
            // place.
            return Kill(target, deathType);
        }

        internal static bool Kill(Sim target, SimDescription.DeathType deathType)
        {
            // Validation lives in this overload, so callers that pass a DeathType directly are
            // also checked, and may see the Grim Reaper dialog.
            if (!MyValidateKill(target))
            {
                return false; // Attempting to kill sim that is already doing automated died animation
            }
            // The target is both actor and target of its own kill interaction, at MaxDeath
            // priority so it can take precedence over queued actions.
            InteractionInstance killInteraction = Urnstone.KillSim.Singleton.CreateInstance(target, target,
                new InteractionPriority(InteractionPriorityLevel.MaxDeath, 0f), false, false);
            (killInteraction as Urnstone.KillSim).simDeathType = deathType;
            target.InteractionQueue.Add(killInteraction);

            // True means only that the interaction was added to the queue, not that the Sim has
            // already died.
            return true;
        }
    }
}

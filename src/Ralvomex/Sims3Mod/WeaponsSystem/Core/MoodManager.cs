/*
 * Applies the emotional aftermath of one shot. The constructor captures the shooter and the
 * weapon's flags, AddVictim records each hit sim and latches whether any was killed or human, and
 * SetMoodlets then adds buffs and relationship changes to the shooter, each victim and bystanders
 * in the same lot room. Every amount and timeout comes from computed properties that depend on
 * kill versus injury and halve for non-lethal weapons, so all victims must be added before
 * SetMoodlets runs. Victims and witnesses may roll a police call, and if any succeeds GotCaught
 * runs once at the end.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.EAOverride;
using Ralvomex.Sims3Mod.WeaponsSystem.Interactions;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Careers;
using Sims3.Gameplay.CAS;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.Objects;
using Sims3.Gameplay.Socializing;
using Sims3.SimIFace;
using Sims3.UI;
using System;
using System.Collections.Generic;
using System.Text;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Core
{
    public class MoodManager
    {
        /// <summary>
        /// Origin, trait, buff and career identifiers are raw values cast to the game's enum types;
        /// only their names link them to meanings in this class.
        /// </summary>
        private const Origin ORIGIN_WITNESSDEATH = (Origin)10086937407548655465U;
        private const Origin ORIGIN_SEESUFFER = (Origin)10086937407548655460U;
        private const Origin ORIGIN_ENEMY = (Origin)10086937407548655305U;
        private const Origin ORIGIN_REAPER = (Origin)10086937407548655334U;
        private const Origin ORIGIN_KILLING = (Origin)10086937407548655288U;
        private const Origin ORIGIN_HURT = (Origin)10086937407548655445U;
        private const TraitNames TRAIT_BAD = (TraitNames)13271263770231521952U;
        private const TraitNames TRAIT_CRUEL = (TraitNames)344525470744996544U;
        private const TraitNames TRAIT_DETACHED = (TraitNames)8118019983873704704U;
        private const TraitNames TRAIT_HARSH = (TraitNames)13271263770231522080U;
        private const TraitNames TRAIT_SQUEAMISH = (TraitNames)13271263770231522592U;
        private const TraitNames TRAIT_STRICT = (TraitNames)13271263770231521728U;
        private const TraitNames TRAIT_KIND = (TraitNames)13271263770231521840U;
        private const TraitNames TRAIT_SHY = (TraitNames)13271263770231522320U;
        private const BuffNames BUFF_STEAM = (BuffNames)10086937393521271616U;
        private const BuffNames BUFF_DELIGHT = (BuffNames)344525470628758144U;
        private const BuffNames BUFF_UPSET = (BuffNames)10086937393521271584U;
        private const BuffNames BUFF_HORRIFIED = (BuffNames)10086937396025950512U;
        private const BuffNames BUFF_ADRENALINE = (BuffNames)344525470628757824U;
        private const BuffNames BUFF_MISERY = (BuffNames)13271263770255172384U;
        private const BuffNames BUFF_AMUSED = (BuffNames)10086937393521271664U;
        private const BuffNames BUFF_FURIOUS = (BuffNames)10086937393521271600U;
        private const BuffNames BUFF_BETRAYED = (BuffNames)10669028741291722928U;
        /// <summary>
        /// Used only for the summary notification shown when the weapon was in debug mode.
        /// </summary>
        private const StyledNotification.NotificationStyle NOTIFICATION_DEBUG = (StyledNotification.NotificationStyle)5;
        /// <summary>
        /// Compared against the shooter's CareerGuid in GotCaught; shooters in either of these
        /// careers are not fired.
        /// </summary>
        private const ulong CAREER_POLICE = 13271263761804595312U;
        private const ulong CAREER_POLITICIAN = 1612364137084992856U;

        public readonly Sim Shooter;

        /// <summary>
        /// Keyed by sim, so each victim appears once; the witness scans use ContainsKey to keep
        /// victims from also being treated as bystanders.
        /// </summary>
        public readonly Dictionary<Sim, ShotSimInfo> Victims;

        /// <summary>
        /// isKillConfirmed and isHumanShot only ever go from false to true, and one killed victim
        /// switches every amount, timeout and origin below to kill values for all victims and
        /// witnesses.
        /// </summary>
        private bool isKillConfirmed;
        private bool isHumanShot;
        private bool isInDebugMode;
        private bool isStealthWeapon;
        private bool isLethalWeapon;

        /// <summary>
        /// Worked values: killed with lethal weapon 15 * 1 = 15; injured with lethal 10; killed
        /// with non-lethal Truncate(7.5) = 7; injured with non-lethal 5.
        /// </summary>
        private int adrenalineRush {
            get {
                return (int)Math.Truncate((isKillConfirmed ? 15 : 10) * (isLethalWeapon ? 1 : 0.5));
            }
        }

        private float adrenalineTimeOut {
            get {
                return (isKillConfirmed ? 120f : 80f) * (isLethalWeapon ? 1f : 0.5f);
            }
        }

        /// <summary>
        /// Killed and lethal gives 25, killed and non-lethal Truncate(12.5) = 12, injured gives 10
        /// or 5.
        /// </summary>
        private int delight {
            get {
                return (int)Math.Truncate((isKillConfirmed ? 25 : 10) * (isLethalWeapon ? 1 : 0.5));
            }
        }

        private float delightTimeout {
            get {
                return (isKillConfirmed ? 360f : 240f) * (isLethalWeapon ? 1f : 0.5f);
            }
        }

        /// <summary>
        /// Negative because it feeds bad moodlets; Truncate rounds toward zero, so injured with
        /// non-lethal gives -7.5 -&gt; -7, and killed with lethal gives -30.
        /// </summary>
        private int misery {
            get {
                return (int)Math.Truncate((isKillConfirmed ? -30 : -15) * (isLethalWeapon ? 1 : 0.5));
            }
        }

        /// <summary>
        /// Ranges from 1440 for a lethal kill down to 120 for a non-lethal injury; witnesses and
        /// households get fractions of it.
        /// </summary>
        private float miseryTimeout {
            get {
                return (isKillConfirmed ? 1440f : 240f) * (isLethalWeapon ? 1f : 0.5f);
            }
        }

        private int steam {
            get {
                return (int)Math.Truncate((isKillConfirmed ? 20 : 10) * (isLethalWeapon ? 1 : 0.5));
            }
        }

        private float steamTimeout {
            get {
                return (isKillConfirmed ? 2160f : 480f) * (isLethalWeapon ? 1f : 0.5f);
            }
        }

        /// <summary>
        /// Each origin property picks a kill-related origin when a kill is confirmed and an
        /// injury-related one otherwise, so the game shows a different cause for the same buff.
        /// </summary>
        private Origin killReason {
            get {
                return isKillConfirmed ? ORIGIN_KILLING : ORIGIN_SEESUFFER;
            }
        }

        private Origin witnessReason {
            get {
                return isKillConfirmed ? ORIGIN_WITNESSDEATH : ORIGIN_SEESUFFER;
            }
        }

        private Origin victimReason {
            get {
                return isKillConfirmed ? ORIGIN_REAPER : ORIGIN_ENEMY;
            }
        }

        private Origin farVictimReason {
            get {
                return isKillConfirmed ? ORIGIN_REAPER : ORIGIN_HURT;
            }
        }

        /// <summary>
        /// Full value is -40 for a lethal kill and -5 for a non-lethal injury; witnesses get 0.6 of
        /// it (e.g. -24) and victims' households 0.8 (e.g. -32).
        /// </summary>
        private float negativeRelationship {
            get {
                return (isKillConfirmed ? -40f : -10f) * (isLethalWeapon ? 1f : 0.5f);
            }
        }

        private float positiveRelationship {
            get {
                return (isKillConfirmed ? 15f : 5f) * (isLethalWeapon ? 1f : 0.5f);
            }
        }

        /// <summary>
        /// Stealth weapons shrink the distance at which the shooter is noticed to 6; other weapons
        /// use the same 40 as the victim range.
        /// </summary>
        private double shooterWitnessRange {
            get {
                return isStealthWeapon ? 6 : victimWitnessRange;
            }
        }

        private double victimWitnessRange {
            get {
                return 40;
            }
        }

        /// <summary>
        /// The weapon's debug, stealth and lethal flags are copied here as bools, so later changes
        /// to the weapon do not affect this instance.
        /// </summary>
        public MoodManager (Sim shooter, AbstractScopeWeapon weapon)
        {
            Shooter = shooter;

            Victims = new Dictionary<Sim, ShotSimInfo>();

            isInDebugMode = weapon.isInDebugMode;

            isStealthWeapon = weapon.WeaponSettings.IsStealth;

            isLethalWeapon = weapon.IsLethalWeapon;
        }

        public void AddVictim (ShotSimInfo victim)
        {
            // Dictionary.Add throws ArgumentException if the same sim is added twice.
            Victims.Add(victim.ShotSim, victim);

            if (victim.IsKilled)
                isKillConfirmed = true;

            // Only ever sets the flag to true, so one human victim is enough for the shooter-room
            // police calls.
            if (victim.ShotSim.IsHuman)
                isHumanShot = victim.ShotSim.IsHuman;
        }

        public void SetMoodlets ()
        {
            try
            {
                // The shooter
                {
                    // Shooters with TRAIT_BAD or TRAIT_CRUEL get steam (lethal only) and delight;
                    // others without TRAIT_DETACHED get upset if TRAIT_HARSH and horrified if
                    // TRAIT_SQUEAMISH, both if they have both, but only for lethal weapons.
                    if (IsEvilSim(Shooter))
                    {
                        if (isLethalWeapon)
                            Shooter.BuffManager.AddElement(BUFF_STEAM, steam, steamTimeout, killReason);
                        Shooter.BuffManager.AddElement(BUFF_DELIGHT, delight, delightTimeout, witnessReason);
                    }
                    else if (!Shooter.TraitManager.HasElement(TRAIT_DETACHED) && isLethalWeapon)
                    {
                        if (Shooter.TraitManager.HasElement(TRAIT_HARSH))
                            Shooter.BuffManager.AddElement(BUFF_UPSET, misery, miseryTimeout, witnessReason);
                        if (Shooter.TraitManager.HasElement(TRAIT_SQUEAMISH))
                            Shooter.BuffManager.AddElement(BUFF_HORRIFIED, misery, miseryTimeout, witnessReason);
                    }

                    // Adrenaline ignores traits and is given for every lethal shot.
                    if (isLethalWeapon)
                        Shooter.BuffManager.AddElement(BUFF_ADRENALINE, adrenalineRush, adrenalineTimeOut, killReason);
                }

                bool wasCaught = false;
                // Sims count as being in the shooter's room only when their lot/room key matches
                // this string exactly.
                string shooterLotRoom = GetLotRoomKey(Shooter.LotCurrent.LotId, Shooter.RoomId);
                // Lot/room keys whose bystanders were already processed, so a room holding several
                // victims hands out witness moodlets once, and the shooter's room is skipped later
                // if already covered.
                var witnessLotRoom = new List<string>();

                string victimLotRoom;
                string witnessRoomKey;
                bool gotCaught;

                StringBuilder debugMsg = new StringBuilder();

                debugMsg.Append(isLethalWeapon ? " (Lethal Weapon)" : " (Non Lethal Weapon)");

                foreach (Sim victim in Victims.Keys)
                {
                    victimLotRoom = GetLotRoomKey(victim.LotCurrent.LotId, victim.RoomId);
                    gotCaught = false;

                    debugMsg.Append("\nVictim - ").Append(victim.Name);
                    debugMsg.Append(Victims[victim].IsKilled ? " (Killed)" : " (Injured)");

                    // The victim
                    {
                        // Starts with the "far" origin and switches to victimReason only when the
                        // victim is awake, in the shooter's room and within shooterWitnessRange,
                        // i.e. could see who fired.
                        Origin victimAfter = farVictimReason;

                        if (victimLotRoom == shooterLotRoom && IsValidWitness(victim) && ShotManager.CalculateDistance(Shooter.Position, victim.Position) < shooterWitnessRange)
                        {
                            victimAfter = victimReason;

                            UpdateRelation(victim, Shooter, negativeRelationship);

                            // A victim who saw the shooter and has Energy above 25 may call the
                            // police, always with injury odds because false is passed.
                            if (Victims[victim].Energy > 25 && isLethalWeapon)
                            {
                                gotCaught = ValidatePoliceCall(victim, false);
                                debugMsg.Append(" [Police call " + gotCaught.ToString() + "]");
                            }
                        }
                        // Every victim gets misery whether or not they saw the shooter; lethal
                        // weapons add horrified at double strength, e.g. -60 for a kill.
                        victim.BuffManager.AddElement(BUFF_MISERY, misery, miseryTimeout, victimAfter);
                        if (isLethalWeapon)
                            victim.BuffManager.AddElement(BUFF_HORRIFIED, misery * 2, miseryTimeout, victimAfter);
                        // wasCaught is only raised, never cleared, so a later failed roll cannot
                        // cancel an earlier success.
                        if (gotCaught)
                            wasCaught = gotCaught;
                    }

                    // The bystander scan runs only for the first victim found in a given lot/room
                    // key.
                    if (!witnessLotRoom.Contains(victimLotRoom))
                    {
                        debugMsg.Append("\nLot " + victimLotRoom);

                        // The surrounding witnesses
                        foreach (Sim witness in victim.LotCurrent.GetSims())
                        {
                            debugMsg.Append("\n - ").Append(witness.Name);

                            witnessRoomKey = GetLotRoomKey(witness.LotCurrent.LotId, witness.RoomId);
                            gotCaught = false;

                            // Excludes the shooter, every victim, sims in other rooms and sims
                            // that fail IsValidWitness.
                            if (witness != Shooter && !Victims.ContainsKey(witness) && witnessRoomKey == victimLotRoom && IsValidWitness(witness))
                            {
                                debugMsg.Append(" [W] V").Append(ShotManager.CalculateDistance(victim.Position, witness.Position).ToString("0.0"));
                                debugMsg.Append(" S").Append(ShotManager.CalculateDistance(Shooter.Position, witness.Position).ToString("0.0"));

                                // A bystander is affected if within 40 of the victim, or in the
                                // shooter's room within shooterWitnessRange; with a stealth weapon
                                // a sim 10 from the shooter and 50 from the victim gets nothing.
                                if (ShotManager.CalculateDistance(victim.Position, witness.Position) < victimWitnessRange || (ShotManager.CalculateDistance(Shooter.Position, witness.Position) < shooterWitnessRange && witnessRoomKey == shooterLotRoom))
                                {
                                    if (IsEvilSim(witness))
                                    {
                                        // Short delight: a 360 timeout becomes 72; amused gets a
                                        // quarter of delight with integer division, e.g. 25 / 4 =
                                        // 6.
                                        witness.BuffManager.AddElement(BUFF_DELIGHT, delight, delightTimeout * 0.2f, witnessReason);
                                        witness.BuffManager.AddElement(BUFF_AMUSED, delight / 4, delightTimeout, witnessReason);
                                    }
                                    else if (!witness.TraitManager.HasElement(TRAIT_DETACHED))
                                    {
                                        // Integer halving of misery, e.g. -30 / 2 = -15 for a
                                        // lethal kill, lasting half of miseryTimeout.
                                        witness.BuffManager.AddElement(BUFF_MISERY, misery / 2, miseryTimeout * 0.5f, witnessReason);
                                        if (isKillConfirmed)
                                            witness.BuffManager.AddElement(BUFF_HORRIFIED, misery, miseryTimeout * 0.25f, witnessReason);
                                    }
                                }

                                // Separate from the moodlets above: only bystanders close to the
                                // shooter in the shooter's room judge the shooter through
                                // relationship changes and police calls.
                                if (ShotManager.CalculateDistance(Shooter.Position, witness.Position) < shooterWitnessRange && witnessRoomKey == shooterLotRoom)
                                {
                                    if (IsEvilSim(witness))
                                        UpdateRelation(witness, Shooter, positiveRelationship);
                                    else if (!witness.TraitManager.HasElement(TRAIT_DETACHED))
                                    {
                                        witness.BuffManager.AddElement(BUFF_UPSET, misery / 2, miseryTimeout * 0.25f, witnessReason);
                                        UpdateRelation(witness, Shooter, negativeRelationship * 0.6f);

                                        // Uses this victim's IsHuman, whereas the shooter-room
                                        // scan below uses isHumanShot across all victims.
                                        if (isLethalWeapon && victim.IsHuman)
                                        {
                                            gotCaught = ValidatePoliceCall(witness, isKillConfirmed);
                                            debugMsg.Append(" [Police call " + gotCaught.ToString() + "]");
                                        }
                                    }
                                }
                                if (gotCaught)
                                    wasCaught = gotCaught;
                            }
                        }

                        // Marked only after the whole lot has been scanned for this victim's room
                        // key.
                        witnessLotRoom.Add(victimLotRoom);
                    }
                }

                // The Shooter Witnesses
                if (!witnessLotRoom.Contains(shooterLotRoom))
                {
                    debugMsg.Append("\nsLot " + shooterLotRoom);

                    foreach (Sim witness in Shooter.LotCurrent.GetSims())
                    {
                        debugMsg.Append("\n - ").Append(witness.Name);

                        witnessRoomKey = GetLotRoomKey(witness.LotCurrent.LotId, witness.RoomId);
                        gotCaught = false;

                        // Unlike the victim-room scan, every affected sim here must be within
                        // shooterWitnessRange of the shooter; victim distance plays no part.
                        if (witness != Shooter && !Victims.ContainsKey(witness) && witnessRoomKey == shooterLotRoom && IsValidWitness(witness) && ShotManager.CalculateDistance(Shooter.Position, witness.Position) < shooterWitnessRange)
                        {
                            debugMsg.Append(" [W] S").Append(ShotManager.CalculateDistance(Shooter.Position, witness.Position).ToString("0.0"));

                            // Evil bystanders are both entertained and improve their relationship
                            // with the shooter.
                            if (IsEvilSim(witness))
                            {
                                witness.BuffManager.AddElement(BUFF_DELIGHT, delight, delightTimeout * 0.2f, witnessReason);
                                witness.BuffManager.AddElement(BUFF_AMUSED, delight / 4, delightTimeout, witnessReason);
                                UpdateRelation(witness, Shooter, positiveRelationship);
                            }
                            else if (!witness.TraitManager.HasElement(TRAIT_DETACHED))
                            {
                                witness.BuffManager.AddElement(BUFF_MISERY, misery / 2, miseryTimeout * 0.5f, witnessReason);
                                witness.BuffManager.AddElement(BUFF_UPSET, misery / 2, miseryTimeout * 0.25f, witnessReason);
                                if (isKillConfirmed)
                                    witness.BuffManager.AddElement(BUFF_HORRIFIED, misery, miseryTimeout * 0.25f, witnessReason);
                                UpdateRelation(witness, Shooter, negativeRelationship * 0.6f);

                                // Police calls here use the real kill flag, so a confirmed kill
                                // starts at 0.6 odds.
                                if (isLethalWeapon && isHumanShot)
                                {
                                    gotCaught = ValidatePoliceCall(witness, isKillConfirmed);
                                    debugMsg.Append(" [Police call " + gotCaught.ToString() + "]");
                                }
                            }
                        }
                        if (gotCaught)
                            wasCaught = true;
                    }
                }

                // End
                if (wasCaught)
                    GotCaught();

                // The debug text is collected on every run but shown only when the weapon was in
                // debug mode.
                if (isInDebugMode)
                    Shooter.ShowTNSIfSelectable(debugMsg.ToString(), NOTIFICATION_DEBUG, Shooter.ObjectId);
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining steps; buffs and relationship changes already
                // made stay in place.
                ExceptionHandler.ShowErrorMessage("SetMoodlets", ex);
            }
        }

        /// <summary>
        /// Lot 42 room 3 gives "42/3", so sims on the same lot but in different rooms never match.
        /// </summary>
        private static string GetLotRoomKey (ulong lotId, int roomId)
        {
            return lotId.ToString() + "/" + roomId.ToString();
        }

        public void GotCaught ()
        {
            try
            {
                // Runs per victim, so a household that lost two members gets these buffs and
                // relationship changes twice.
                foreach (var victim in Victims.Keys) {
                    foreach (Sim sim in victim.SimDescription.Household.Sims){
                        if (sim != Shooter) {
                            // Household members get fractions of misery, e.g. -15 lasting 720 and
                            // -15 lasting 360 for a lethal kill.
                            sim.BuffManager.AddElement(BUFF_FURIOUS, misery / 2, miseryTimeout * 0.5f, ORIGIN_ENEMY);
                            sim.BuffManager.AddElement(BUFF_BETRAYED, misery / 2, miseryTimeout * 0.25f, ORIGIN_ENEMY);
                        }
                        // Sits outside the shooter check, so it runs for every member of each
                        // victim's household.
                        UpdateRelation(sim, Shooter, negativeRelationship * 0.8f);
                    }
                }

                ArrestSuspectSituation.Create(Shooter.LotCurrent, Shooter);

                // Firing needs a confirmed kill, a non-null Occupation and a career other than the
                // two excluded GUIDs; injuries only lead to the arrest.
                if (isKillConfirmed && Shooter.Occupation != null && (ulong)Shooter.Occupation.CareerGuid != CAREER_POLICE && (ulong)Shooter.Occupation.CareerGuid != CAREER_POLITICIAN)
                    Shooter.Occupation.FireSim(false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowErrorMessage("GotCaught", ex);
            }
        }

        private static bool ValidatePoliceCall (Sim witness, bool isKillConfirmed)
        {
            // A new Random is created per call, seeded from the current ticks string hash, the
            // witness's hash code and name length, so witnesses rolled in the same tick still get
            // different seeds.
            Random rnd = new Random(DateTime.Now.Ticks.ToString().GetHashCode() + witness.GetHashCode() + witness.Name.Length);
            // Traits adjust the odds once per group: a kill seen by a TRAIT_STRICT sim gives 0.9,
            // and an injury seen by a TRAIT_KIND sim gives 0, which NextDouble can never beat.
            double chances = isKillConfirmed ? 0.6d : 0.3d;

            if (witness.TraitManager.HasElement(TRAIT_STRICT) || witness.TraitManager.HasElement(TRAIT_HARSH))
                chances += 0.3d;

            if (witness.TraitManager.HasElement(TRAIT_KIND) || witness.TraitManager.HasElement(TRAIT_SHY))
                chances -= 0.3d;

            // The random draw happens first; the call succeeds only if it also passes the age,
            // ghost, human and IsValidWitness checks.
            return rnd.NextDouble() < chances && witness.SimDescription.TeenOrAbove && !witness.SimDescription.IsGhost && witness.SimDescription.IsHuman && IsValidWitness(witness);
        }

        private static void UpdateRelation (Sim source, Sim target, float relationIncrement)
        {
            // The same increment is passed for both amount arguments, with
            // CommodityTypes.Undefined as the commodity.
            source.SocialComponent.AddRelationshipUpdate(target, CommodityTypes.Undefined, relationIncrement, relationIncrement);
        }

        private static bool IsValidWitness (Sim witness)
        {
            // Rejects dead or sleeping sims, a sim whose first and last names both match the
            // localized Grim Reaper names, and sims whose current interaction is sleeping,
            // Urnstone.KillSim or Faint; a null interaction passes.
            return !witness.SimDescription.IsDead && !witness.IsSleeping && (witness.SimDescription.FirstName != StringTable.GetLocalizedString("Gameplay/SimNames/Custom:GrimReaperFirstName") || witness.SimDescription.LastName != StringTable.GetLocalizedString("Gameplay/SimNames/Custom:GrimReaperLastName")) && (witness.CurrentInteraction == null || (!(witness.CurrentInteraction is ISleeping) && !(witness.CurrentInteraction is Urnstone.KillSim) && !(witness.CurrentInteraction is Faint)));
        }

        /// <summary>
        /// Only two traits make a sim evil.
        /// </summary>
        private static bool IsEvilSim (Sim sim)
        {
            // Evil sims take delight and amusement where other sims take misery, and their
            // relationship with the shooter rises instead of falling.
            return sim.TraitManager.HasElement(TRAIT_BAD) || sim.TraitManager.HasElement(TRAIT_CRUEL);
        }
    }
}

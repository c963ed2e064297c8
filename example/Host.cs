/*
 * Reads commands from standard input one line at a time, builds a small world of households, sims,
 * objects and weapons from them, then drives the mod through the game host's pie menus and
 * interaction queues and prints the resulting state. Main passes each line to Execute, which
 * splits it into space-separated tokens, dispatches on the first, and reports any exception as an
 * "error:" line so one bad command does not end the run. Sims, objects and weapons are registered
 * by name in Named, where later commands find them; households and lots are kept by name and lot
 * text, so repeated mentions share one instance. Options of the form key=value may stand anywhere
 * in a command and are read by Option. The constructor resets static world and camera state, so a
 * new Host does not see objects left by an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Careers;
using Sims3.Gameplay.CAS;
using Sims3.Gameplay.Controllers;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.ObjectComponents;
using Sims3.Gameplay.Objects;
using Sims3.Gameplay.Objects.Beds;
using Sims3.Gameplay.Objects.Electronics;
using Sims3.Gameplay.Objects.FoodObjects;
using Sims3.Gameplay.Objects.HobbiesSkills;
using Sims3.Gameplay.Objects.Insect;
using Sims3.Gameplay.Pools;
using Sims3.Gameplay.Services;
using Sims3.SimIFace;
using Sims3.StandIn;

namespace Ralvomex.Example
{
    /// <summary>
    /// The console host: does the game's part for the mod. Each line is one command (see README);
    /// what the game would show is printed.
    /// </summary>
    public class Host
    {
        /// <summary>The buffs the mod gives, by the game's resource keys.</summary>
        private static readonly Dictionary<ulong, string> BuffLabels = new Dictionary<ulong, string>
        {
            { 10086937393521271616UL, "Steamed" }, { 344525470628758144UL, "Delighted" }, { 10086937393521271584UL, "Upset" },
            { 10086937396025950512UL, "Horrified" }, { 344525470628757824UL, "Adrenaline" }, { 13271263770255172384UL, "Misery" },
            { 10086937393521271664UL, "Amused" }, { 10086937393521271600UL, "Furious" }, { 10669028741291722928UL, "Betrayed" }
        };

        /// <summary>
        /// Every sim, object and weapon a command registers, keyed case-insensitively by its given
        /// name; a later registration under the same name replaces the entry, and Get, menu, choose
        /// and show all look names up here.
        /// </summary>
        public readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Filled on first mention by HouseholdNamed, so the household command and a sim's
        /// household= option with the same name, in any case, share one Household.
        /// </summary>
        private readonly Dictionary<string, Household> households = new Dictionary<string, Household>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keyed by the lot= text exactly as typed and case-sensitively, so "1" and "01" make two
        /// Lot objects even though both parse to LotId 1.
        /// </summary>
        private readonly Dictionary<string, Lot> lots = new Dictionary<string, Lot>();

        /// <summary>A new host starts an empty world with the stand-in's default settings.</summary>
        public Host()
        {
            // These are static and shared by every Host in the process; without clearing them,
            // objects and aim points from an earlier Host would still be found.
            World.Objects.Clear();
            CameraController.AimPoints.Clear();
            CameraController.MapViewEnabled = false;
            GameUtils.InstalledPacks = ProductVersion.BaseGame;
            Household.ActiveHousehold = null;
            ExceptionHandler.IsDebugMessageActive = false;
        }

        public static void Main()
        {
            Host host = new Host();
            string line;
            // Stops when standard input ends and ReadLine returns null; Execute catches its own
            // exceptions, so the loop continues after a bad line.
            while ((line = Console.ReadLine()) != null)
            {
                host.Execute(line);
            }
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException and an object that is not a T throws
        /// InvalidCastException; Execute turns both into an "error:" line.
        /// </summary>
        public T Get<T>(string name) where T : GameObject
        {
            return (T)Named[name];
        }

        public void Execute(string line)
        {
            // Splits on spaces only and drops empty tokens, so repeated spaces are harmless; blank
            // lines and lines whose first token starts with # return before anything is echoed.
            string[] t = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (t.Length == 0 || t[0].StartsWith("#"))
            {
                return;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (t[0].ToLowerInvariant())
                {
                    case "household":
                        Household household = HouseholdNamed(t[1]);
                        // funds= defaults to 0, so repeating a household command without funds=
                        // resets its funds to 0; "active" must be a whole, lower-case token, as
                        // with every flag checked by Contains.
                        household.FamilyFunds = int.Parse(Option(t, "funds", "0"));
                        if (t.Contains("active"))
                        {
                            Household.ActiveHousehold = household;
                        }
                        break;
                    case "packs":
                        // ORs each named ProductVersion, case-insensitively, onto BaseGame, so
                        // "packs A B" gives BaseGame | A | B and a bare "packs" resets to
                        // BaseGame; an unknown name throws before the assignment and leaves the
                        // previous setting.
                        GameUtils.InstalledPacks = t.Skip(1).Aggregate(ProductVersion.BaseGame, (packs, pack) => packs | Enum.Parse<ProductVersion>(pack, true));
                        break;
                    case "sim":
                        AddSim(t);
                        break;
                    case "object":
                        // Takes the first type, searching the game API assembly before this one,
                        // whose name matches the third token ignoring case and that derives from
                        // GameObject, and builds it with its parameterless constructor; no match
                        // makes First throw.
                        GameObject obj = (GameObject)Activator.CreateInstance(new[] { typeof(GameObject).Assembly, typeof(Host).Assembly }.SelectMany(a => a.GetTypes())
                            .First(type => type.Name.Equals(t[2], StringComparison.OrdinalIgnoreCase) && typeof(GameObject).IsAssignableFrom(type)));
                        Place(obj, t[1], t);
                        // "on" switches on whichever of TV, light or stereo the object is and does
                        // nothing for other types.
                        if (t.Contains("on"))
                        {
                            (obj as TV)?.TurnTvOn(null, null);
                            (obj as LightGameObject)?.SwitchLight(true, false);
                            if (obj is Stereo)
                            {
                                ((Stereo)obj).TurnedOn = true;
                            }
                        }
                        // "open" casts to Door, so on any other object it throws after the object
                        // has already been placed and registered.
                        if (t.Contains("open"))
                        {
                            ((Door)obj).State = Door.tState.Open;
                        }
                        // Without these tokens the components stay null, and Show then reports
                        // neither broken nor a dirty state.
                        if (t.Contains("repairable"))
                        {
                            obj.Repairable = new RepairableComponent();
                        }
                        if (t.Contains("cleanable"))
                        {
                            obj.Cleanable = new CleanableComponent();
                        }
                        break;
                    case "weapon":
                        // Loads the weapon class by name, ignoring case, from the
                        // Sims3.Gameplay.Objects.Ralvomex namespace of the weapon's assembly;
                        // throwOnError makes an unknown name an error line, and the fourth token
                        // names the owning sim.
                        AddWeapon(t[1], (AbstractScopeWeapon)Activator.CreateInstance(typeof(AbstractScopeWeapon).Assembly.GetType("Sims3.Gameplay.Objects.Ralvomex." + t[2], true, true)), Get<Sim>(t[3]));
                        break;
                    case "aim":
                        // x,y,z point for this sim; a later aim for the same sim replaces it.
                        CameraController.AimPoints[Get<Sim>(t[1])] = Position(t[2]);
                        break;
                    case "menu":
                        // Prints the labels in the order PieMenu returns them; choose matches
                        // against these same labels.
                        foreach (InteractionObjectPair entry in GameHost.PieMenu(Get<Sim>(t[1]), Named[t[2]]))
                        {
                            Console.WriteLine("  - " + GameHost.Label(Get<Sim>(t[1]), entry));
                        }
                        break;
                    case "choose":
                        // Tokens after the target are rejoined with single spaces, so a label that
                        // contains spaces can still be chosen.
                        Choose(Get<Sim>(t[1]), Named[t[2]], string.Join(" ", t.Skip(3)));
                        break;
                    case "queue":
                        Sim sim = Get<Sim>(t[1]);
                        // Goes straight onto the queue without a pie menu and starts only when a
                        // later run command calls RunQueues.
                        InteractionInstance instance = QueuedKind(t[2]);
                        instance.InstanceActor = sim;
                        instance.SetPriority(Enum.Parse<InteractionPriorityLevel>(t[3], true));
                        sim.InteractionQueue.Add(instance);
                        break;
                    case "run":
                        GameHost.RunQueues();
                        break;
                    case "show":
                        Show(Named[t[1]]);
                        break;
                    default:
                        Console.WriteLine("unknown command: " + t[0]);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A missing token (IndexOutOfRangeException) or an unparsable number ends only
                // this command; whatever it changed before the failure stays changed.
                Console.WriteLine("error: " + ex.Message);
            }
        }

        /// <summary>Chooses the entry whose text, or name alone, is the given text; then runs the queues.</summary>
        public void Choose(Sim actor, GameObject target, string text)
        {
            // A label matches exactly or by the part after its last slash, so a label
            // "Weapon/Shoot" is chosen by "Shoot" or by the full text; when several match, the
            // first in menu order wins.
            InteractionObjectPair chosen = GameHost.PieMenu(actor, target).FirstOrDefault(e => GameHost.Label(actor, e) == text || GameHost.Label(actor, e).EndsWith("/" + text));
            if (chosen == null)
            {
                Console.WriteLine("no entry: " + text);
                return;
            }
            // The queues run at once, so the chosen interaction and whatever it queues take effect
            // before the next command is read.
            GameHost.Choose(actor, chosen);
            GameHost.RunQueues();
        }

        /// <summary>Gives the weapon its own inventory (the killing gallery), puts it in the owner's inventory and starts it.</summary>
        public void AddWeapon(string label, AbstractScopeWeapon weapon, Sim owner)
        {
            // The label is both the tooltip text Show prints and the key in Named.
            weapon.CatalogName = label;
            // An inventory separate from the owner's, which Show lists after the weapon's stats.
            weapon.Inventory = new Inventory(weapon);
            // TryToAdd also sets the weapon's InventoryParent, so InInventory is already true when
            // Start runs.
            owner.Inventory.TryToAdd(weapon);
            Named[label] = weapon;
            // Started only after it is named, in the owner's inventory and given its own, so Start
            // finds it in place.
            GameHost.Start(weapon);
        }

        /// <summary>
        /// Maps the kind to a new, unconfigured interaction, ignoring case; the queue command then
        /// sets actor and priority, and an unknown kind throws.
        /// </summary>
        private static InteractionInstance QueuedKind(string kind)
        {
            switch (kind.ToLowerInvariant())
            {
                case "bednap": return new BedNap();
                case "readbook": return new ReadBook();
                case "eat": return new Eat();
                case "watchtv": return new TV.WatchTV();
                case "terrain": return new TerrainInteraction();
                default: throw new ArgumentException("no such interaction: " + kind);
            }
        }

        private Household HouseholdNamed(string name)
        {
            if (!households.ContainsKey(name))
            {
                households[name] = new Household();
            }
            return households[name];
        }

        /// <summary>
        /// t[1] and t[2] are first and last name; the first name is also the key in Named, so two
        /// sims with the same first name replace each other there.
        /// </summary>
        private void AddSim(string[] t)
        {
            Sim sim = new Sim();
            SimDescription description = sim.SimDescription;
            description.FirstName = t[1];
            description.LastName = t[2];
            description.Age = Enum.Parse<Age>(Option(t, "age", "Adult"), true);
            description.Species = Enum.Parse<Species>(Option(t, "species", "Human"), true);
            description.IsGhost = t.Contains("ghost");
            description.IsVampire = t.Contains("vampire");
            description.IsMummy = t.Contains("mummy");
            description.IsTombMummy = t.Contains("tombmummy");
            description.CanBeKilledOnJob = !t.Contains("nokill");
            sim.IsSimBot = t.Contains("simbot");
            sim.IsSleeping = t.Contains("sleeping");
            // "reaper" wins when "service" is also given; either one makes
            // ServiceSituation.IsSimOnJob true.
            sim.Service = t.Contains("reaper") ? new GrimReaper() : t.Contains("service") ? new Service() : null;
            // hunger= is a percentage mapped onto -100..100: 100 gives 100, 50 gives 0, 0 gives
            // -100; Percent in Show reverses this.
            sim.Motives.SetValue(CommodityKind.Hunger, -100f + 2f * float.Parse(Option(t, "hunger", "100")));
            // A comma-separated list of numeric trait keys; duplicates collapse in the trait set.
            foreach (string trait in Option(t, "traits", "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                sim.TraitManager.Traits.Add((TraitNames)ulong.Parse(trait));
            }
            if (Option(t, "career", null) != null)
            {
                sim.Occupation = new Occupation { CareerGuid = (OccupationNames)ulong.Parse(Option(t, "career", null)), OwnerSim = sim };
            }
            if (t.Contains("swimming"))
            {
                // The setter stores the old posture, null for a new sim, as PreviousPosture.
                sim.Posture = new SwimmingInPool();
            }
            // Creates the household on first mention; a sim without household= has none, and Show
            // then prints no funds line.
            if (Option(t, "household", null) != null)
            {
                description.Household = HouseholdNamed(Option(t, "household", null));
                description.Household.Sims.Add(sim);
            }
            // Placed last, so the sim is registered and added to the world only once the setup
            // above has succeeded.
            Place(sim, t[1], t);
        }

        private void Place(GameObject obj, string name, string[] t)
        {
            // Sims keep an empty catalog name, so ToTooltipString falls back to their type name;
            // other objects show their given name.
            obj.CatalogName = obj is Sim ? "" : name;
            obj.Position = Position(Option(t, "pos", "0,0,0"));
            // A new lot key creates its Lot with LotId parsed from the text; objects given the
            // same key share that Lot, which Lot.GetSims compares by reference.
            string lot = Option(t, "lot", "1");
            if (!lots.ContainsKey(lot))
            {
                lots[lot] = new Lot { LotId = ulong.Parse(lot) };
            }
            obj.LotCurrent = lots[lot];
            // room= defaults to 0, which Sim.IsOutside counts as outside.
            obj.RoomId = int.Parse(Option(t, "room", "0"));
            // Placing a name twice leaves two objects in the world, but Named keeps only the later
            // one.
            World.Objects.Add(obj);
            Named[name] = obj;
        }

        private static string Option(string[] t, string key, string fallback)
        {
            // The equals sign must follow the key directly, so key "pos" matches "POS=1,2,3" and
            // returns "1,2,3" but does not match "position=...".
            string found = t.FirstOrDefault(token => token.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase));
            return found == null ? fallback : found.Substring(key.Length + 1);
        }

        private static Vector3 Position(string text)
        {
            // Needs at least three comma-separated floats parsed with the current culture; fewer
            // throw IndexOutOfRangeException, and any beyond three are ignored.
            float[] xyz = text.Split(',').Select(float.Parse).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }

        private static float Percent(Sim sim, CommodityKind kind)
        {
            // Rescales from min..max to 0..100: with min -100 and max 100, a value of 0 gives (0 +
            // 100) / 200 * 100 = 50.
            return (sim.Motives.GetValue(kind) - sim.Motives.GetMin(kind)) / (sim.Motives.GetMax(kind) - sim.Motives.GetMin(kind)) * 100f;
        }

        private void Show(GameObject obj)
        {
            List<string> lines = new List<string>();
            Sim sim = obj as Sim;
            if (sim != null)
            {
                // A death style appears only for dead sims, and the career only as its numeric
                // key.
                lines.Add(sim.Name + ": energy " + Percent(sim, CommodityKind.Energy).ToString("0.#") + "%, hunger " + Percent(sim, CommodityKind.Hunger).ToString("0.#") + "%"
                    + (sim.SimDescription.IsDead ? ", dead (" + sim.SimDescription.DeathStyle + ")" : "") + (sim.Occupation != null ? ", career " + (ulong)sim.Occupation.CareerGuid : ""));
                lines.Add("posture: " + (sim.Posture == null ? "standing" : sim.Posture.GetType().Name) + ", autonomy disabled " + sim.Autonomy.AutonomyDisabledCount
                    + (sim.RightHand == null ? "" : ", carries " + sim.RightHand.ToTooltipString() + " as " + sim.CarryModel));
                // Buff keys found in BuffLabels print by label and others as their number, each
                // followed by its strength.
                lines.Add("buffs: " + string.Join(", ", sim.BuffManager.Buffs.Select(b => (BuffLabels.TryGetValue((ulong)b.Key, out string label) ? label : ((ulong)b.Key).ToString()) + " " + b.Value.Strength)));
                lines.Add("queue: " + string.Join(", ", sim.InteractionQueue.InteractionList.Select(i => i.GetType().Name)));
                lines.Add("relationships: " + string.Join(", ", sim.SocialComponent.Relationships.Select(r => r.Key.SimDescription.FirstName + " " + r.Value)));
                if (sim.Household != null)
                {
                    lines.Add("household funds " + sim.Household.FamilyFunds + ", unpaid bills " + sim.Household.UnpaidBills);
                }
            }
            else
            {
                AbstractScopeWeapon weapon = obj as AbstractScopeWeapon;
                // Each state is appended only when it applies; every cast is guarded by an is test
                // on the same object.
                lines.Add(obj.ToTooltipString() + " (" + obj.GetType().Name + ")" + (obj.Destroyed ? ", destroyed" : "") + (obj.Charred ? ", charred" : "")
                    + (obj.Repairable != null && obj.Repairable.Broken ? ", broken" : "") + (obj.Cleanable != null ? ", " + obj.Cleanable.VisualDirtyState : "")
                    + (obj is TV && ((TV)obj).TurnedOn || obj is Stereo && ((Stereo)obj).TurnedOn || obj is LightGameObject && ((LightGameObject)obj).IsLightOn() ? ", on" : "")
                    + (obj is Urnstone && ((Urnstone)obj).GhostSpawned ? ", ghost spawned" : "") + (obj is Urnstone && ((Urnstone)obj).Fog ? ", fog" : "")
                    + (obj is InsectJig && ((InsectJig)obj).VfxStopped ? ", effect stopped" : "") + (obj is Fireworks && ((Fireworks)obj).Launched ? ", launched" : ""));
                if (weapon != null)
                {
                    lines.Add("ammo " + weapon.CurrentAmmoType + ", type " + weapon.CurrentWeaponType + ", carry model " + weapon.CurrentCarryModel + ", damage " + weapon.WeaponDamage);
                }
            }
            // Sims (given an inventory by their constructor) and weapons from AddWeapon both land
            // here; photographs print their painting name, other items their tooltip text.
            if (obj.Inventory != null)
            {
                lines.Add("inventory: " + string.Join(" | ", obj.Inventory.Items.Select(o => o is Photograph ? ((Photograph)o).PaintingName : o.ToTooltipString())));
            }
            foreach (string text in lines)
            {
                Console.WriteLine("  " + text);
            }
        }
    }
}

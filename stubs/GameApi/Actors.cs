// Stand-in for the game's script API (sims, their descriptions, households, motives, buffs, traits,
// relationships and careers), which can't be had here: each member keeps the state the mod uses.
using System;
using System.Collections.Generic;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.CAS;
using Sims3.Gameplay.Careers;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.Services;
using Sims3.Gameplay.Socializing;
using Sims3.SimIFace;
using Sims3.UI;

namespace Sims3.Gameplay.ActorSystems
{
    public enum BuffNames : ulong { }
    public enum TraitNames : ulong { }
    public enum Origin : ulong { }

    public class BuffInstance
    {
        public int Strength;
        public float Timeout;
        public Origin Origin;
    }

    public class BuffManager
    {
        public readonly Dictionary<BuffNames, BuffInstance> Buffs = new Dictionary<BuffNames, BuffInstance>();

        public bool AddElement(BuffNames buff, int strength, float timeout, Origin origin)
        {
            Buffs[buff] = new BuffInstance { Strength = strength, Timeout = timeout, Origin = origin };
            return true;
        }

        public bool RemoveElement(BuffNames buff)
        {
            return Buffs.Remove(buff);
        }
    }

    public class TraitManager
    {
        public readonly HashSet<TraitNames> Traits = new HashSet<TraitNames>();

        public bool HasElement(TraitNames trait)
        {
            return Traits.Contains(trait);
        }
    }
}

namespace Sims3.Gameplay.Socializing
{
    public enum CommodityTypes
    {
        Undefined
    }

    public class SocialComponent
    {
        public readonly Dictionary<Sim, float> Relationships = new Dictionary<Sim, float>();
        private readonly Sim owner;

        public SocialComponent(Sim owner)
        {
            this.owner = owner;
        }

        /// <summary>A relationship is one value shared by both sims.</summary>
        public void AddRelationshipUpdate(Sim other, CommodityTypes commodity, float longTerm, float shortTerm)
        {
            Relationships.TryGetValue(other, out float value);
            Relationships[other] = other.SocialComponent.Relationships[owner] = value + longTerm;
        }
    }
}

namespace Sims3.Gameplay.CAS
{
    public enum Age { Baby, Toddler, Child, Teen, YoungAdult, Adult, Elder }
    public enum Species { Human, Horse, Cat, Dog, Deer }

    public class SimDescription
    {
        public enum DeathType { None, Drown, Starve, Electrocution, Burn, Meteor, OldAge, MummyCurse, BolterBug, Incinerate, Normal }

        public string FirstName = "", LastName = "";
        public Age Age = Age.Adult;
        public Species Species = Species.Human;
        public bool IsGhost, IsDead, IsVampire, IsMummy, IsTombMummy;
        public bool CanBeKilledOnJob = true;
        public DeathType DeathStyle;
        public Household Household;

        public bool IsHuman => Species == Species.Human;
        public bool ToddlerOrBelow => Age <= Age.Toddler;
        public bool ChildOrAbove => Age >= Age.Child;
        public bool TeenOrAbove => Age >= Age.Teen;
    }

    public class Household
    {
        /// <summary>Setting: the household the player controls.</summary>
        public static Household ActiveHousehold;

        public readonly List<Sim> Sims = new List<Sim>();
        public int FamilyFunds;
        public int UnpaidBills;

        public void ModifyFamilyFunds(int amount)
        {
            FamilyFunds += amount;
        }

        public void SetFamilyFunds(int amount)
        {
            FamilyFunds = amount;
        }
    }
}

namespace Sims3.Gameplay.Careers
{
    public enum OccupationNames : ulong { }

    public struct JobId { }

    public class Occupation
    {
        public OccupationNames CareerGuid;
        public Sim OwnerSim;

        public void FireSim(bool fromQuit)
        {
            Console.WriteLine("[career] " + OwnerSim.Name + " is fired");
            OwnerSim.Occupation = null;
        }
    }

    public static class ArrestSuspectSituation
    {
        public static readonly List<Sim> Arrested = new List<Sim>();

        public static void Create(Lot lot, Sim suspect)
        {
            // Only records and prints the suspect; in the game this starts a police situation that
            // sends an officer to the lot.
            Arrested.Add(suspect);
            Console.WriteLine("[police] " + suspect.Name + " is arrested");
        }
    }
}

namespace Sims3.Gameplay.Services
{
    public class Service { }
    public class GrimReaper : Service { }

    public static class ServiceSituation
    {
        public static bool IsSimOnJob(Sim sim)
        {
            return sim.Service != null;
        }
    }
}

namespace Sims3.Gameplay.Autonomy
{
    public enum CommodityKind : uint
    {
        Hunger = 1,
        Energy = 2
    }

    public class Motives
    {
        private readonly Dictionary<CommodityKind, float> values = new Dictionary<CommodityKind, float>();

        public float GetMin(CommodityKind kind) => -100f;
        public float GetMax(CommodityKind kind) => 100f;

        public float GetValue(CommodityKind kind)
        {
            return values.TryGetValue(kind, out float value) ? value : GetMax(kind);
        }

        public void SetValue(CommodityKind kind, float value)
        {
            values[kind] = value;
        }
    }

    public class AutonomyComponent
    {
        public int AutonomyDisabledCount;
        public bool AutonomyDisabled => AutonomyDisabledCount > 0;
        public void IncrementAutonomyDisabled() => AutonomyDisabledCount++;
        public void DecrementAutonomyDisabled() => AutonomyDisabledCount--;
    }
}

namespace Sims3.Gameplay.Actors
{
    public class Sim : GameObject, IActor
    {
        public class DeathReaction : Interaction<Sim, Sim> { }

        public readonly SimDescription SimDescription = new SimDescription();
        public readonly Motives Motives = new Motives();
        public readonly BuffManager BuffManager = new BuffManager();
        public readonly TraitManager TraitManager = new TraitManager();
        public readonly AutonomyComponent Autonomy = new AutonomyComponent();
        public readonly InteractionQueue InteractionQueue;
        public readonly SocialComponent SocialComponent;
        public Occupation Occupation;
        public Service Service;
        public bool IsSimBot, IsSleeping;
        public GameObject RightHand, LeftHand;
        public object CarryStateMachine;
        public string CarryModel;
        public InteractionInstance CurrentInteraction;
        private Posture posture;

        public Sim()
        {
            InteractionQueue = new InteractionQueue(this);
            SocialComponent = new SocialComponent(this);
            Inventory = new Inventory(this);
        }

        public string Name => SimDescription.FirstName + " " + SimDescription.LastName;
        public Household Household => SimDescription.Household;
        public bool IsHuman => SimDescription.IsHuman;
        public bool IsHorse => SimDescription.Species == Species.Horse;
        public bool IsCat => SimDescription.Species == Species.Cat;
        public bool IsADogSpecies => SimDescription.Species == Species.Dog;
        public bool IsOutside => RoomId == 0;

        /// <summary>Setting a new posture keeps the one it replaces as its previous posture.</summary>
        public Posture Posture
        {
            get { return posture; }
            set
            {
                if (value != null && value != posture)
                {
                    value.PreviousPosture = posture;
                }
                posture = value;
            }
        }

        public void PopPosture()
        {
            Posture popped = posture;
            posture = popped.PreviousPosture;
            popped.OnExitPosture();
        }

        public GameObject GetObjectInRightHand() => RightHand;
        public GameObject GetObjectInLeftHand() => LeftHand;

        public InteractionPriority InheritedPriority()
        {
            return CurrentInteraction != null ? CurrentInteraction.GetPriority() : new InteractionPriority(InteractionPriorityLevel.UserDirected);
        }

        /// <summary>Notifications show for the sims of the active household.</summary>
        public void ShowTNSIfSelectable(string message, StyledNotification.NotificationStyle style, ObjectGuid target, ObjectGuid secondary = null)
        {
            if (Household != null && Household == Household.ActiveHousehold)
            {
                // Writes to the console instead of showing an in-game notification.
                Console.WriteLine("[" + style + "] " + Name + ": " + message);
            }
        }

        public void AddExitReason(ExitReason reason)
        {
            Console.WriteLine(Name + " stops: " + reason);
        }

        public void RouteToPoint(Vector3 point)
        {
            Console.WriteLine(Name + " routes to " + point);
        }

        public void RouteTurnToFace(Vector3 point)
        {
            Console.WriteLine(Name + " turns to " + point);
        }

        public void PlaySoloAnimation(string name, bool yield)
        {
            Console.WriteLine(Name + " plays " + name);
        }

        public void LoopIdle()
        {
            Console.WriteLine(Name + " idles");
        }
    }
}

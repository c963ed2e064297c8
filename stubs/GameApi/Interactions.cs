// Stand-in for the game's script API (interactions, definitions, queues, priorities, postures and
// their preconditions), which can't be had here: the plain interaction model the mod builds on.
using System;
using System.Collections.Generic;
using System.Linq;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Interfaces;
using Sims3.SimIFace;

namespace Sims3.Gameplay.Autonomy
{
    public class InteractionObjectPair
    {
        public readonly InteractionDefinition InteractionDefinition;
        public readonly IGameObject Target;

        public InteractionObjectPair(InteractionDefinition definition, IGameObject target)
        {
            InteractionDefinition = definition;
            Target = target;
        }
    }

    public class PosturePreconditionSetData
    {
        public readonly CommodityKind Commodity;
        public readonly float Weight;

        public PosturePreconditionSetData(CommodityKind commodity, float weight)
        {
            Commodity = commodity;
            Weight = weight;
        }
    }

    public class PosturePreconditionOptionsData
    {
        public readonly List<PosturePreconditionSetData> Options = new List<PosturePreconditionSetData>();

        public void AddOption(PosturePreconditionSetData option)
        {
            Options.Add(option);
        }
    }

    public class PreconditionOptions
    {
        private readonly PosturePreconditionOptionsData data;

        public PreconditionOptions(PosturePreconditionOptionsData data)
        {
            this.data = data;
        }

        /// <summary>Met when the posture satisfies an option of the checked commodity to its weight.</summary>
        public bool Satisfies(Posture posture, IGameObject target, CommodityKind requiredCheck)
        {
            return posture != null && data.Options.Any(o => o.Commodity == requiredCheck && posture.Satisfaction(o.Commodity, target) >= o.Weight);
        }
    }
}

namespace Sims3.Gameplay.Interactions
{
    public enum InteractionPriorityLevel
    {
        Zero,
        Autonomous,
        UserDirected,
        High,
        Maximum,
        MaxDeath
    }

    public class InteractionPriority
    {
        public readonly InteractionPriorityLevel Level;

        /// <summary>
        /// The value argument is dropped in this stub, so a priority carries only its level; the
        /// game's InteractionPriority keeps the value beside the level.
        /// </summary>
        public InteractionPriority(InteractionPriorityLevel level, float value = 0f)
        {
            Level = level;
        }
    }

    public struct InteractionInstanceParameters
    {
        public InteractionObjectPair InteractionObjectPair;
        public IActor Actor;
        public InteractionPriority Priority;
    }

    public interface IUsableDuringFire { }

    internal interface IImmediateInteraction { }

    public abstract class InteractionDefinition
    {
        public abstract InteractionInstance CreateInstance(IGameObject target, IActor actor, InteractionPriority priority, bool isAutonomous, bool cancellableByPlayer);

        public virtual string GetInteractionName(IActor actor, IGameObject target, InteractionObjectPair interaction)
        {
            return GetType().Name;
        }

        public virtual bool Test(IActor actor, IGameObject target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
        {
            return true;
        }

        public virtual void AddInteractions(InteractionObjectPair iop, IActor actor, IGameObject target, List<InteractionObjectPair> results)
        {
            results.Add(iop);
        }

        public virtual string[] GetPath(bool isFemale)
        {
            return new string[0];
        }
    }

    public class InteractionDefinition<TActor, TTarget, TInteraction> : InteractionDefinition
        where TActor : class, IActor
        where TTarget : class, IGameObject
        where TInteraction : InteractionInstance, new()
    {
        public override InteractionInstance CreateInstance(IGameObject target, IActor actor, InteractionPriority priority, bool isAutonomous, bool cancellableByPlayer)
        {
            InteractionInstanceParameters parameters = new InteractionInstanceParameters { InteractionObjectPair = new InteractionObjectPair(this, target), Actor = actor, Priority = priority };
            return CreateInstance(ref parameters);
        }

        protected virtual InteractionInstance CreateInstance(ref InteractionInstanceParameters parameters)
        {
            TInteraction instance = new TInteraction();
            instance.InteractionDefinition = parameters.InteractionObjectPair.InteractionDefinition;
            instance.InstanceTarget = parameters.InteractionObjectPair.Target;
            instance.InstanceActor = parameters.Actor;
            instance.SetPriority(parameters.Priority.Level);
            return instance;
        }

        public override string GetInteractionName(IActor actor, IGameObject target, InteractionObjectPair interaction)
        {
            return GetInteractionName(actor as TActor, target as TTarget, interaction);
        }

        protected virtual string GetInteractionName(TActor actor, TTarget target, InteractionObjectPair interaction)
        {
            return typeof(TInteraction).Name;
        }

        public override bool Test(IActor actor, IGameObject target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
        {
            return Test(actor as TActor, target as TTarget, isAutonomous, ref greyedOutTooltipCallback);
        }

        protected virtual bool Test(TActor actor, TTarget target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
        {
            return true;
        }

        public override void AddInteractions(InteractionObjectPair iop, IActor actor, IGameObject target, List<InteractionObjectPair> results)
        {
            AddInteractions(iop, actor as TActor, target as TTarget, results);
        }

        protected virtual void AddInteractions(InteractionObjectPair iop, TActor actor, TTarget target, List<InteractionObjectPair> results)
        {
            results.Add(iop);
        }
    }

    public class ImmediateInteractionDefinition<TActor, TTarget, TInteraction> : InteractionDefinition<TActor, TTarget, TInteraction>
        where TActor : class, IActor
        where TTarget : class, IGameObject
        where TInteraction : InteractionInstance, new()
    {
    }

    public abstract class InteractionInstance
    {
        public InteractionDefinition InteractionDefinition;
        public IActor InstanceActor;
        public IGameObject InstanceTarget;
        public PreconditionOptions PosturePreconditions;
        private InteractionPriority priority = new InteractionPriority(InteractionPriorityLevel.UserDirected);

        public virtual bool IsSocialInteraction => false;
        internal bool IsImmediate => this is IImmediateInteraction;

        public InteractionPriority GetPriority()
        {
            return priority;
        }

        public void SetPriority(InteractionPriorityLevel level)
        {
            priority = new InteractionPriority(level);
        }

        public virtual bool Test()
        {
            return true;
        }

        protected internal virtual bool Run()
        {
            return false;
        }

        protected internal virtual bool RunFromInventory()
        {
            return Run();
        }

        public virtual void Cleanup()
        {
        }
    }

    public abstract class Interaction<TActor, TTarget> : InteractionInstance
        where TActor : class, IActor
        where TTarget : class, IGameObject
    {
        public TActor Actor
        {
            get { return InstanceActor as TActor; }
            set { InstanceActor = value; }
        }

        public TTarget Target => InstanceTarget as TTarget;

        private string ActorName => (Actor as Sim)?.Name;

        public void StandardEntry() { }
        public void StandardExit() { }
        public void BeginCommodityUpdates() { }
        public void EndCommodityUpdates(bool succeeded) { }

        public void EnterStateMachine(string machine, string entryState, string actorName)
        {
            Console.WriteLine(ActorName + " enters " + machine + "/" + entryState);
        }

        public void SetActor(string name, IActor actor) { }
        public void SetParameter(string name, bool value) { }

        public void AnimateSim(string state)
        {
            Console.WriteLine(ActorName + " plays " + state);
        }

        public void Animate(string actorName, string state)
        {
            AnimateSim(state);
        }

        /// <summary>
        /// This stub returns true at once, with no time passing and no exit reason checked; the
        /// game's DoTimedLoop runs the loop over simulated minutes and can end early.
        /// </summary>
        public bool DoTimedLoop(float minutes, ExitReason exitReason)
        {
            return true;
        }
    }

    public abstract class ImmediateInteraction<TActor, TTarget> : Interaction<TActor, TTarget>, IImmediateInteraction
        where TActor : class, IActor
        where TTarget : class, IGameObject
    {
    }

    public class TerrainInteraction : Interaction<Sim, GameObject> { }

    public class InteractionQueue
    {
        public delegate void QueueChangedCallback();

        /// <summary>Raised on every add, push and cancel.</summary>
        public event QueueChangedCallback QueueChanged;

        public readonly List<InteractionInstance> InteractionList = new List<InteractionInstance>();
        public InteractionInstance Running;
        private readonly Sim owner;

        public InteractionQueue(Sim owner)
        {
            this.owner = owner;
        }

        public bool Add(InteractionInstance instance)
        {
            InteractionList.Add(instance);
            QueueChanged?.Invoke();
            return true;
        }

        /// <summary>Puts the instance right behind the running one (at the front when none runs).</summary>
        public bool PushAsContinuation(InteractionInstance instance, bool enqueueFront)
        {
            InteractionList.Insert(InteractionList.IndexOf(Running) + 1, instance);
            QueueChanged?.Invoke();
            return true;
        }

        public bool CancelInteraction(InteractionInstance instance, bool userCanceled)
        {
            if (!InteractionList.Remove(instance))
            {
                return false;
            }
            Console.WriteLine(owner.Name + ": " + instance.GetType().Name + " cancelled");
            QueueChanged?.Invoke();
            return true;
        }

        public void CancelAllInteractions()
        {
            foreach (InteractionInstance instance in InteractionList.ToList())
            {
                CancelInteraction(instance, false);
            }
        }

        public bool HasInteractionOfType(InteractionDefinition definition)
        {
            return InteractionList.Any(i => i.InteractionDefinition == definition);
        }
    }
}

namespace Sims3.Gameplay.ActorSystems
{
    public interface ICustomCarryable : ICarryable { }

    public class CommodityInteractionMap
    {
        public void RemovePosture(Posture posture) { }
    }

    public class Posture
    {
        public Posture PreviousPosture;
        public CommodityInteractionMap CommodityInteractionMap;
        public bool HasBeenCanceled;
        protected Sim mActor;
        private List<InteractionObjectPair> interactions;

        public virtual string Name => GetType().Name;
        public virtual bool Implicit => true;
        public virtual IGameObject Container => null;

        /// <summary>The pairs the posture adds to pie menus, filled once by PopulateInteractions.</summary>
        public List<InteractionObjectPair> Interactions
        {
            get
            {
                if (interactions == null)
                {
                    interactions = new List<InteractionObjectPair>();
                    PopulateInteractions();
                }
                return interactions;
            }
        }

        protected virtual void PopulateInteractions() { }

        protected void AddInteraction(InteractionDefinition definition, IGameObject target)
        {
            interactions.Add(new InteractionObjectPair(definition, target));
        }

        public virtual InteractionInstance GetStandingTransition() => null;
        public virtual InteractionInstance GetTransition(InteractionInstance interaction) => null;

        public void CancelPosture(Sim sim)
        {
            HasBeenCanceled = true;
            OnCancelPosture();
        }

        /// <summary>Leaves through the standing transition, which runs next.</summary>
        public virtual void OnCancelPosture()
        {
            InteractionInstance transition = GetStandingTransition();
            if (transition != null)
            {
                mActor.InteractionQueue.PushAsContinuation(transition, true);
            }
        }

        public virtual void OnExitPosture() { }
        public virtual Posture OnReset(IGameObject objectBeingReset) => this;
        public virtual bool RemoveInteractionFromQueue(InteractionInstance instance) => true;
        public virtual float Satisfaction(CommodityKind condition, IGameObject target) => 0f;
        public virtual bool Satisfies(PreconditionOptions options, IGameObject target, CommodityKind requiredCheck) => false;
        public virtual void Shoo(bool yield, List<Sim> shooedSims) { }

        protected Vector3 FindAveragePosition(List<Sim> sims)
        {
            Vector3 sum = new Vector3();
            foreach (Sim sim in sims)
            {
                sum = sum + sim.Position;
            }
            return sims.Count == 0 ? sum : sum * (1f / sims.Count);
        }
    }

    public class SimCarryingObjectPosture : Posture
    {
        public ICarryable ObjectBeingCarried;

        public SimCarryingObjectPosture() { }

        public SimCarryingObjectPosture(Sim actor, ICarryable carried)
        {
            mActor = actor;
            ObjectBeingCarried = carried;
        }
    }

    public class PutInInventory
    {
        /// <summary>The game's own put-away interaction is not part of this stand-in.</summary>
        public static InteractionDefinition Singleton = null;
    }

    public class BuffExhausted
    {
        public class PassOut : Interaction<Sim, Sim>
        {
            public static readonly InteractionDefinition Singleton = new InteractionDefinition<Sim, Sim, PassOut>();
        }
    }

    public static class CarrySystem
    {
        public const string GenericCarryModelName = "genericCarry";

        /// <summary>Moves the object from the sim's inventory to its right hand.</summary>
        public static bool PickUpFromSimInventory(Sim sim, ICarryable carryable)
        {
            GameObject obj = (GameObject)carryable;
            if (!sim.Inventory.RemoveByForce(obj))
            {
                return false;
            }
            sim.RightHand = obj;
            obj.Parent = sim;
            sim.CarryStateMachine = new object();
            sim.CarryModel = (carryable as IBaseCarryable)?.CarryModelName;
            Console.WriteLine(sim.Name + " carries " + obj.GetType().Name + " as " + sim.CarryModel);
            return true;
        }

        public static bool PickUpFromSimInventory(Sim sim, ICustomCarryable carryable)
        {
            return PickUpFromSimInventory(sim, (ICarryable)carryable);
        }

        /// <summary>Puts what the sim carries back into its inventory.</summary>
        public static bool PutInSimInventory(Sim sim)
        {
            GameObject obj = sim.RightHand ?? sim.LeftHand;
            if (obj == null)
            {
                return false;
            }
            sim.RightHand = sim.LeftHand = null;
            sim.CarryStateMachine = null;
            sim.CarryModel = null;
            obj.Parent = null;
            Console.WriteLine(sim.Name + " puts " + obj.GetType().Name + " away");
            return sim.Inventory.TryToAdd(obj);
        }
    }
}

namespace Sims3.Gameplay.Pools
{
    public class SwimmingInPool : Posture { }
}

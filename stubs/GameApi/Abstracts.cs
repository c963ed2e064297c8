// Stand-in for the game's script API (objects, components, inventories, lots), which can't be had
// here: each member keeps the state the mod reads and writes.
using System;
using System.Collections.Generic;
using System.Linq;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.ObjectComponents;
using Sims3.SimIFace;

namespace Sims3.Gameplay.Interfaces
{
    public interface IGameObject
    {
        ObjectGuid ObjectId { get; }
        Vector3 Position { get; }
        Lot LotCurrent { get; }
    }

    public interface IActor : IGameObject { }
    public interface ICarryable : IGameObject { }

    public interface IBaseCarryable
    {
        string CarryModelName { get; }
    }

    public interface IHasRouteRadius { }
    public interface IShoppingRegister { }
    public interface IAmFlamingo { }
    public interface IAmGnome { }
    public interface IHazInsect { }
    public interface ISculpture { }
    public interface ISleeping { }

    public interface IFireWorksBigBooms
    {
        bool IsIdle();
        void LaunchWithoutSim(bool playSound);
    }

    public interface IUrnstone : IGameObject
    {
        void GhostSpawn(bool fromCheat, Vector3 position, Lot lot, bool isActive);
    }
}

namespace Sims3.Gameplay.ObjectComponents
{
    public class ItemComponent
    {
        public readonly List<InteractionObjectPair> InteractionsInventory = new List<InteractionObjectPair>();
        public Inventory InventoryParent;
    }

    public class InventoryComponent
    {
        public Inventory InventoryUIModel;
    }

    public class RepairableComponent
    {
        public bool Broken;

        public void BreakObject()
        {
            Broken = true;
        }
    }

    public class CleanableComponent
    {
        public Abstracts.DirtyState VisualDirtyState;

        public void ForceDirty()
        {
            VisualDirtyState = Abstracts.DirtyState.Dirty;
        }

        public void ForceSemiDirty()
        {
            VisualDirtyState = Abstracts.DirtyState.SemiDirty;
        }
    }

    public class NameComponent
    {
        public string Name;
    }

    public class UpgradableComponent
    {
        public bool SelfCleaning;
    }
}

namespace Sims3.Gameplay.Core
{
    public class Lot
    {
        public ulong LotId;

        public List<Sim> GetSims()
        {
            return World.Objects.OfType<Sim>().Where(sim => sim.LotCurrent == this).ToList();
        }
    }
}

namespace Sims3.Gameplay.Abstracts
{
    public enum DirtyState
    {
        Clean,
        SemiDirty,
        Dirty
    }

    public class GameObject : IGameObject
    {
        public readonly List<InteractionObjectPair> Interactions = new List<InteractionObjectPair>();
        public readonly ItemComponent ItemComp = new ItemComponent();
        public RepairableComponent Repairable;
        public CleanableComponent Cleanable;
        public UpgradableComponent Upgradable;
        public object SculptureComponent;
        public Inventory Inventory;
        public GameObject Parent;
        public string CatalogName = "";
        public string ObjectInstanceName = "";
        public NameComponent NameComponent;
        public bool Charred;
        public bool Destroyed;
        public HiddenFlags Hidden;
        public Vector3 Position { get; set; }
        public Lot LotCurrent { get; set; }
        public int RoomId;
        public ObjectGuid ObjectId { get; }

        public GameObject()
        {
            ObjectId = new ObjectGuid(this);
        }

        public bool IsRepairable => Repairable != null;
        public bool IsCleanable => Cleanable != null;
        public bool HasInventory => Inventory != null;
        public bool InInventory => ItemComp.InventoryParent != null;
        public GameObject Proxy => this;
        public InventoryComponent InventoryComp => Inventory == null ? null : new InventoryComponent { InventoryUIModel = Inventory };

        public string GetLocalizedName()
        {
            // Always empty in this stub, whereas the game returns the object's localized display
            // name.
            return "";
        }

        public string ToTooltipString()
        {
            return string.IsNullOrEmpty(CatalogName) ? GetType().Name : CatalogName;
        }

        public void AddInteraction(InteractionDefinition definition)
        {
            Interactions.Add(new InteractionObjectPair(definition, this));
        }

        public void AddInventoryInteraction(InteractionDefinition definition)
        {
            ItemComp.InteractionsInventory.Add(new InteractionObjectPair(definition, this));
        }

        public void SetHiddenFlags(HiddenFlags flags)
        {
            Hidden = flags;
        }

        public void Destroy()
        {
            ItemComp.InventoryParent?.RemoveByForce(this);
            World.Objects.Remove(this);
            Destroyed = true;
        }

        public virtual void OnStartup()
        {
        }

        public virtual bool IsLiveDraggingEnabled()
        {
            return false;
        }

        public virtual bool HandToolAllowDragDrop(IGameObject objectToDrop)
        {
            return false;
        }

        protected virtual bool HandToolAllowUserPickupOnCommunityLot()
        {
            return false;
        }
    }

    public class Door : GameObject
    {
        public enum tState
        {
            Closed,
            Open
        }

        public tState State;

        public tState GetDoorState(uint side)
        {
            return State;
        }
    }

    public class Windows : GameObject
    {
    }

    public class LightGameObject : GameObject
    {
        private bool lightOn;

        public bool IsLightOn()
        {
            return lightOn;
        }

        public void SwitchLight(bool on, bool force)
        {
            lightOn = on;
        }
    }
}

namespace Sims3.Gameplay.ActorSystems
{
    public class Inventory
    {
        public readonly GameObject Owner;
        public readonly List<GameObject> Items = new List<GameObject>();

        public Inventory(GameObject owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Always succeeds here and sets no limit on what is added; in the game TryToAdd can refuse
        /// an object and then returns false.
        /// </summary>
        public bool TryToAdd(GameObject obj)
        {
            obj.ItemComp.InventoryParent = this;
            Items.Add(obj);
            return true;
        }

        public bool RemoveByForce(GameObject obj)
        {
            obj.ItemComp.InventoryParent = null;
            return Items.Remove(obj);
        }

        public int AmountIn<T>()
        {
            return Items.OfType<T>().Count();
        }

        public List<T> FindAll<T>(bool removeAllFromInventory)
        {
            List<T> found = Items.OfType<T>().ToList();
            if (removeAllFromInventory)
            {
                Items.RemoveAll(o => o is T);
            }
            return found;
        }
    }
}

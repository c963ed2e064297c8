// Stand-in for the game's script API (the game's objects and their interactions that the mod
// tests for), which can't be had here: each keeps its state and prints what the game would show.
using System;
using System.Collections.Generic;
using System.Linq;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.CAS;
using Sims3.Gameplay.Careers;
using Sims3.Gameplay.Controllers;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.EventSystem;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.ObjectComponents;
using Sims3.Gameplay.Objects.HobbiesSkills;
using Sims3.Gameplay.Skills;
using Sims3.SimIFace;
using Sims3.UI;

namespace Sims3.Gameplay
{
    public static class GameStates
    {
        public static bool WaitForInteractionStateChangeSemaphore(Sim sim, ExitReason reason) => true;
        public static void ReleaseInteractionStateChangeSemaphore() { }
    }

    public static class GlobalFunctions
    {
        /// <summary>Only photograph frames are created by name here.</summary>
        public static GameObject CreateObjectOutOfWorld(string instanceName, object productVersion, object initParameters)
        {
            // This stub ignores the instance name and always creates a Photograph with the name as
            // its catalog name, unlike the game, which creates the object the name points to.
            return new Photograph { CatalogName = instanceName };
        }
    }
}

namespace Sims3.Gameplay.Controllers
{
    public static class CameraController
    {
        /// <summary>Setting: map view (off by default).</summary>
        public static bool MapViewEnabled;

        /// <summary>Where each sim's camera looks, set by the host.</summary>
        public static readonly Dictionary<Sim, Vector3> AimPoints = new Dictionary<Sim, Vector3>();

        public static bool IsMapViewModeEnabled() => MapViewEnabled;
        public static void FinishTimeLerp() { }
    }
}

namespace Sims3.Gameplay.Core
{
    public static class LotManager
    {
        private static uint wallsViewMode;
        public static uint GetWallsViewMode() => wallsViewMode;
        public static void SetWallsViewMode(uint mode) => wallsViewMode = mode;
    }

    public static class PlumbBob
    {
        public static void ShowPlumbBob() { }
        public static void HidePlumbBob() { }
    }

    public static class Queries
    {
        public static T[] GetObjects<T>(Vector3 position, float radius)
        {
            return World.Objects.Where(o => (o.Position - position).Dot(o.Position - position) <= radius * radius).OfType<T>().ToArray();
        }
    }
}

namespace Sims3.Gameplay.Utilities
{
    public static class Localization
    {
        public static string LocalizeString(string key, params object[] parameters)
        {
            return string.Format(StringTable.GetLocalizedString(key), parameters);
        }
    }

    public static class UIUtils
    {
        public static bool IsOkayToStartModalDialog() => true;
    }
}

namespace Sims3.Gameplay.EventSystem
{
    public enum EventTypeId
    {
        kFallAsleep
    }

    public class Event { }

    public class PhotoEvent : Event
    {
        public PhotoEvent(Sim sim, Photograph photo) { }
    }

    public static class EventTracker
    {
        /// <summary>
        /// This stub drops the event; the game's EventTracker passes it on to the listeners
        /// registered for it.
        /// </summary>
        public static void SendEvent(Event e) { }

        public static void SendEvent(EventTypeId id, IActor actor)
        {
            Console.WriteLine("[event] " + id + " " + (actor as Sim)?.Name);
        }
    }
}

namespace Sims3.Gameplay.Objects.HobbiesSkills
{
    public enum PhotographSize { Small, Medium, Large }
    public enum PhotographZoom { None, Low, Medium, High }

    public class CameraTuning
    {
        public PhotographSize MaximumSize;
        public PhotographZoom MaximumZoom, MaximumZoomWithZoomUpgrade;
        public float SkillGainMultiplier, ValueMultiplier;
        public CameraQuality CameraQuality;
    }

    public class Camera : GameObject
    {
        public virtual CameraTuning CameraTuning => new CameraTuning();
    }

    public class Photograph : GameObject
    {
        public string PaintingName;

        public void SetPaintingName(string name)
        {
            PaintingName = name;
        }
    }

    public class PhotographInitParameters
    {
        public PhotographInitParameters(Sim photographer, ulong key, int value, PhotographSize size, PaintingStyle style, object subjects, SubjectScoringFunctionResult scoring, WorldName world, OccupationNames career, JobId job) { }
    }
}

namespace Sims3.Gameplay.Skills
{
    public class SubjectScoringFunctionResult { }

    public static class Photography
    {
        public const int kMaxPhotosInSimInventory = 50;

        public class Pose : Interaction<Sim, Sim>
        {
            public const float kMaxWaitDistance = 10f;
            public Sim mPosingForSim;
        }

        public static string LocalizeString(bool isFemale, string name)
        {
            return StringTable.GetLocalizedString("Gameplay/Skills/Photography:" + name);
        }
    }

    public static class ScreenGrabHelper
    {
        private static ulong grabs;

        public static uint SizeToFrame(PhotographSize size) => (uint)size;

        /// <summary>
        /// The renderer's stand-in: a pinhole camera two metres behind the shooter looks at the
        /// sim's aim point with a 60 degree field of view; every object in front of it that is not
        /// hidden is seen at its projected centre, its coverage growing as it is nearer. Without an
        /// aim point the grab fails.
        /// </summary>
        public static bool GrabScreen(ref ScreenGrab grab, Sim sim, PaintingStyle style, uint quality, uint frame, ScreenGrabType type)
        {
            Vector3 aim;
            if (!CameraController.AimPoints.TryGetValue(sim, out aim))
            {
                return false;
            }
            Vector3 dir = (aim - sim.Position).Normal();
            Vector3 eye = sim.Position - dir * 2f;
            Vector3 right = new Vector3(0f, 1f, 0f).Cross(dir).Normal();
            Vector3 up = dir.Cross(right);
            float width = UIManager.ScreenArea.Width, height = UIManager.ScreenArea.Height;
            float focal = width / 2f / (float)Math.Tan(Math.PI / 6);
            grab = new ScreenGrab { VisibleObjects = new List<ScreenGrabEntity>() };
            foreach (GameObject obj in World.Objects)
            {
                Vector3 v = obj.Position - eye;
                float depth = v.Dot(dir);
                if (obj.Hidden == HiddenFlags.None && depth > 0f)
                {
                    ScreenGrabEntity entity = new ScreenGrabEntity(obj);
                    entity.mCentroid = new Vector2(width / 2f + focal * v.Dot(right) / depth, height / 2f - focal * v.Dot(up) / depth);
                    entity.mCoverage = Math.Min(1f, focal / depth / height);
                    grab.VisibleObjects.Add(entity);
                }
            }
            grab.Key = ++grabs;
            grab.Style = style;
            return true;
        }
    }

    public enum IsDetonatableResult { NotDetonatable, CanBeDetonated, SuccessNoAgreementRequired }

    public static class InventingSkill
    {
        /// <summary>Objects that can break (electronics and the like) can be blown up.</summary>
        public static IsDetonatableResult IsDetonateable(GameObject obj)
        {
            return obj.IsRepairable ? IsDetonatableResult.CanBeDetonated : IsDetonatableResult.NotDetonatable;
        }
    }

    public class DetonateObjectHelper
    {
        public class DetonateObjectHelperParams
        {
            public bool AllowChainReactions, CatchFireOnly, SmashedByFrankenSim;
            public GameObject Detonator;
            public List<InteractionInstance> InteractionsToRestore;
            public int RecursionLevel;
            public Sim SimWhoDetonated;
        }

        private readonly GameObject obj;

        public DetonateObjectHelper(GameObject obj, DetonateObjectHelperParams parameters)
        {
            this.obj = obj;
        }

        public void Detonate()
        {
            Console.WriteLine(obj.ToTooltipString() + " explodes");
            obj.Destroy();
        }

        public void CatchFire()
        {
            Console.WriteLine(obj.ToTooltipString() + " catches fire");
            obj.Charred = true;
        }
    }
}

namespace Sims3.Gameplay.Objects.Electronics
{
    public class TV : GameObject
    {
        public class WatchTV : Interaction<Sim, TV> { }

        public bool TurnedOn;

        public TV()
        {
            Repairable = new RepairableComponent();
        }

        public void TurnTvOn(Sim actor, InteractionInstance interaction) => TurnedOn = true;
        public void TurnOff() => TurnedOn = false;
    }

    public class Stereo : GameObject
    {
        public bool TurnedOn;

        public Stereo()
        {
            Repairable = new RepairableComponent();
        }

        public void StartBrokenFXImmediate()
        {
            Console.WriteLine(ToTooltipString() + " sparks");
        }

        public void TurnOff() => TurnedOn = false;
    }
}

namespace Sims3.Gameplay.Objects.Miscellaneous
{
    public class Candle : LightGameObject
    {
        public void LightCandle() => SwitchLight(true, false);
        public void ExtinguishCandle() => SwitchLight(false, false);
    }

    public class BubbleBath : GameObject { }
    public class RubberDucky : GameObject { }

    public static class Meteor
    {
        public static readonly List<Vector3> Strikes = new List<Vector3>();

        public static void TriggerMeteorEvent(Vector3 position, bool isPlayerTriggered)
        {
            Strikes.Add(position);
            Console.WriteLine("[meteor] falls at " + position);
        }
    }
}

namespace Sims3.Gameplay.Objects.Toys
{
    public class ToyBoxToy : GameObject { }
    public class PlayCatchObject : GameObject { }
}

namespace Sims3.Gameplay.Objects.Insect
{
    public class Insect : GameObject { }

    public class InsectJig : GameObject
    {
        public bool VfxStopped;
        public void StopVfx() => VfxStopped = true;
    }
}

namespace Sims3.Gameplay.Objects.TombObjects
{
    public class GiantBoulder : GameObject
    {
        public void PlaySmashedEffect()
        {
            Console.WriteLine(ToTooltipString() + " smashes");
        }
    }
}

namespace Sims3.Gameplay.Objects.Vehicles
{
    public class Vehicle : GameObject { }
}

namespace Sims3.Gameplay.Objects.Beds
{
    public class BedNap : Interaction<Sim, GameObject> { }
}

namespace Sims3.Gameplay.Objects.FoodObjects
{
    public class Eat : Interaction<Sim, GameObject> { }
}

namespace Sims3.Gameplay.Objects
{
    public class ReadBook : Interaction<Sim, GameObject> { }

    public class Urnstone : GameObject, IUrnstone
    {
        /// <summary>The game's death interaction: its sim dies the death the caller set.</summary>
        public class KillSim : Interaction<Sim, Sim>
        {
            public static readonly InteractionDefinition Singleton = new InteractionDefinition<Sim, Sim, KillSim>();
            public SimDescription.DeathType simDeathType;

            protected internal override bool Run()
            {
                Actor.SimDescription.IsDead = true;
                Actor.SimDescription.DeathStyle = simDeathType;
                Console.WriteLine("[death] " + Actor.Name + " dies: " + simDeathType);
                return true;
            }
        }

        public bool GhostSpawned, Fog;

        public void GhostSpawn(bool fromCheat, Vector3 position, Lot lot, bool isActive)
        {
            GhostSpawned = true;
            Console.WriteLine(ToTooltipString() + " spawns its ghost");
        }

        public void FogEffectStart()
        {
            Fog = true;
        }
    }
}

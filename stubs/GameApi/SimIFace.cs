// Stand-in for the game's script API (Sims3.SimIFace), which can't be had here: the types and
// members the mod uses, kept plain; what the game would draw or decide is kept as state or printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Interfaces;
using Sims3.UI;

namespace Sims3.SimIFace
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public float Dot(Vector3 b) => x * b.x + y * b.y + z * b.z;
        public Vector3 Cross(Vector3 b) => new Vector3(y * b.z - z * b.y, z * b.x - x * b.z, x * b.y - y * b.x);
        public Vector3 Normal() => this * (1f / (float)Math.Sqrt(Dot(this)));
        public override string ToString() => x + " " + y + " " + z;
    }

    /// <summary>An object's id: the object itself, compared by reference.</summary>
    public sealed class ObjectGuid
    {
        public readonly GameObject Object;

        public ObjectGuid(GameObject obj)
        {
            Object = obj;
        }
    }

    public delegate string GreyedOutTooltipCallback();

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DoesntRequireTuningAttribute : Attribute
    {
    }

    public enum ExitReason
    {
        Finished = 1,
        TimeOut = 2
    }

    [Flags]
    public enum ProductVersion : uint
    {
        BaseGame = 0,
        EP1 = 2,
        EP2 = 4,
        EP3 = 8
    }

    public enum HiddenFlags : uint
    {
        None = 0,
        All = 0xFFFFFFFF
    }

    public enum WorldName
    {
        Host
    }

    public enum PaintingStyle
    {
        BestFit
    }

    [Flags]
    public enum ScreenGrabType
    {
        Avatars = 1,
        Lot = 2,
        AlwaysApproved = 4,
        Portrait = 8,
        NoNotification = 16
    }

    public static class GameUtils
    {
        /// <summary>Setting: the installed packs (none by default).</summary>
        public static ProductVersion InstalledPacks = ProductVersion.BaseGame;

        /// <summary>
        /// Reads the InstalledPacks setting, where the game checks what is really installed; every
        /// bit of version must be set, so BaseGame (0) counts as installed whatever the setting
        /// holds.
        /// </summary>
        public static bool IsInstalled(ProductVersion version)
        {
            return (InstalledPacks & version) == version;
        }

        public static WorldName GetCurrentWorld()
        {
            // Always Host in this stub, where the game gives the world actually being played.
            return WorldName.Host;
        }
    }

    /// <summary>The objects placed in the world.</summary>
    public static class World
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();

        public static float LightGetDimmer(ObjectGuid id)
        {
            LightGameObject light = id.Object as LightGameObject;
            return light != null && light.IsLightOn() ? 1f : 0f;
        }
    }

    /// <summary>
    /// The game's strings plus the mod's string table, read as key=value lines from every
    /// *.stbl.txt file beside the program, the way the game loads a mod's strings.
    /// </summary>
    public static class StringTable
    {
        private static Dictionary<string, string> table;

        private static Dictionary<string, string> Table
        {
            get
            {
                if (table == null)
                {
                    table = new Dictionary<string, string>();
                    table["Gameplay/SimNames/Custom:GrimReaperFirstName"] = "Grim";
                    table["Gameplay/SimNames/Custom:GrimReaperLastName"] = "Reaper";
                    foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.stbl.txt"))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0 && !line.StartsWith("#"))
                            {
                                table[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
                            }
                        }
                    }
                }
                return table;
            }
        }

        public static bool HasLocalizedString(string key)
        {
            return Table.ContainsKey(key);
        }

        public static string GetLocalizedString(string key)
        {
            string text;
            return Table.TryGetValue(key, out text) ? text : key;
        }
    }

    public class ScreenGrabEntity
    {
        public Vector2 mCentroid;
        public float mCoverage;
        private readonly GameObject obj;

        public ScreenGrabEntity(GameObject obj)
        {
            this.obj = obj;
        }

        public GameObject GetObject()
        {
            return obj;
        }
    }

    public class ScreenGrab
    {
        public List<ScreenGrabEntity> VisibleObjects;
        public ulong Key;
        public PaintingStyle Style;
    }
}

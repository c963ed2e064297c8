// Stand-in for the game's script API (Sims3.UI, Sims3.Gameplay.UI), which can't be had here: what
// the game would show on screen is printed to the console, and an answer is read from it.
using System;
using System.Linq;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Objects.HobbiesSkills;

namespace Sims3.UI
{
    public class StyledNotification
    {
        public enum NotificationStyle
        {
            kGameMessagePositive = 0,
            kGameMessageNegative = 1,
            kSystemMessage = 2,
            kCelebrityUpdate = 3,
            kDebugAlert = 5
        }
    }

    public enum CameraQuality
    {
        Poor
    }

    public struct ScreenRect
    {
        public float Width, Height;
    }

    public static class UIManager
    {
        /// <summary>Setting: the screen's size in pixels.</summary>
        public static ScreenRect ScreenArea = new ScreenRect { Width = 1920, Height = 1080 };
    }

    public static class SimpleMessageDialog
    {
        public static void Show(string title, string message)
        {
            Console.WriteLine("[dialog] " + title + ": " + message);
        }
    }

    public static class AcceptCancelDialog
    {
        /// <summary>Prints the question and reads the answer line: y or yes accepts.</summary>
        public static bool Show(string message)
        {
            Console.WriteLine("[accept/cancel] " + message);
            string answer = (Console.ReadLine() ?? "").Trim().ToLowerInvariant();
            Console.WriteLine("> " + answer);
            return answer == "y" || answer == "yes";
        }
    }
}

namespace Sims3.Gameplay.UI
{
    public class HudModel
    {
        public Inventory SecondaryInventory;

        public static void OpenObjectInventoryForOwner(GameObject owner)
        {
            Responder.Instance.HudModel.SecondaryInventory = owner.InventoryComp.InventoryUIModel;
            Console.WriteLine("[inventory] " + owner.ToTooltipString() + ": " + string.Join(" | ", owner.Inventory.Items.Select(o => o is Photograph p ? p.PaintingName : o.GetType().Name)));
        }
    }

    public class Responder
    {
        public static readonly Responder Instance = new Responder();
        public HudModel HudModel = new HudModel();
    }
}

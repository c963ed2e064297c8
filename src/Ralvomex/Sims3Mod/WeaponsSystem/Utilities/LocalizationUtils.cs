/*
 * Builds a localization key under a fixed namespace prefix and returns the localized text. If the
 * string table has no entry for the key, it returns a readable placeholder instead.
 */
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Objects;
using Sims3.Gameplay.Objects.RabbitHoles;
using Sims3.Gameplay.UI;
using Sims3.Gameplay;
using Sims3.Gameplay.Utilities;
using Sims3.Gameplay.CAS;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.Sound.UI;
using Sims3.Gameplay.Ged;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Community;
using Sims3.Gameplay.Objects.Appliances;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.EventSystem;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Utilities
{
    static class LocalizationUtils
    {
        /// <summary>
        /// The prefix is shared by every key, so all localized strings must be defined under it.
        /// </summary>
        const string ns = "Ralvomex/Sims3Mod/WeaponsSystem";

        internal static string LocalizeString(string objectName, string actionName, params object[] parameters)
        {
            // Key has the form "Ralvomex/Sims3Mod/WeaponsSystem/Generic:KillDeathWarning" for
            // objectName "Generic" and actionName "KillDeathWarning".
            string lookup = ns + "/" + objectName + ":" + actionName;

            string retval = "";
            // A missing key, for example Generic:UnReadyWeapon?, comes back as "Generic -
            // UnReadyWeapon?", which makes missing entries visible in game.
            if (Sims3.SimIFace.StringTable.HasLocalizedString (lookup))
            		retval = Localization.LocalizeString(lookup, parameters);
			else
				retval = objectName + " - " + actionName;
						
            return retval;
        }
    }
}

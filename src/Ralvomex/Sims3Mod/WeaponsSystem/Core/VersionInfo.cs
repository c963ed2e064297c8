/*
 * Holds the weapons mod's version number as a single public string constant.
 */
using System;

using Sims3.Gameplay;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActiveCareer.ActiveCareers;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.EventSystem;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Social;
using Sims3.Gameplay.Objects;
using Sims3.Gameplay.Objects.Decorations;
using Sims3.Gameplay.Objects.Entertainment;
using Sims3.Gameplay.Objects.Fun;
using Sims3.Gameplay.Objects.Sculptures;
using Sims3.Gameplay.Objects.Miscellaneous;
using Sims3.Gameplay.Objects.Electronics;
using Sims3.Gameplay.Objects.Gardening;
using Sims3.Gameplay.Objects.Lighting;
using Sims3.Gameplay.Objects.ScubaDiving;
using Sims3.Gameplay.Objects.Appliances;
using Sims3.Gameplay.OpportunitySystem;
using Sims3.Gameplay.Postcards;
using Sims3.Gameplay.Moon;
using Sims3.SimIFace;

using Ralvomex;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Core
{
    public static class VersionInfo
    {
        /// <summary>
        /// Because this is a const, any assembly that reads it gets a compile-time copy of the
        /// string, so a caller built against an older value keeps that value until it is rebuilt.
        /// </summary>
        public const string Version = "1.3.4";
    }
}

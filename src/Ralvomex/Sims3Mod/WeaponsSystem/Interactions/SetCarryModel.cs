/*
 * Immediate interaction that lets a user choose a scope weapon's carry model from a menu.
 * AddInteractions expands the single registered Definition into one menu entry per model name;
 * each entry is a new Definition holding the model and an orientation label that GetPath uses as a
 * submenu under "Carry Model...". Test shows the entries only while the target's debug flag is on.
 * Run copies the chosen entry's model into the weapon's CurrentCarryModel and, in debug mode,
 * posts a notification.
 */
using System.Collections.Generic;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.CAS;
using Sims3.SimIFace;
using Sims3.UI;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
    public class SetCarryModel : ImmediateInteraction<Sim, AbstractScopeWeapon>
    {
        #region Singleton

        /// <summary>
        /// The registered Singleton uses the parameterless constructor and so holds null fields;
        /// only the instances built in AddInteractions carry a model and orientation.
        /// </summary>
        private sealed class Definition : ImmediateInteractionDefinition<Sim, AbstractScopeWeapon, SetCarryModel>
        {
            public string CarryModel = null;

            public string Orientation = null;

            public Definition()
            {
            }

            public Definition(string carryModel, string orientation)
                : this()
            {
                CarryModel = carryModel;
                Orientation = orientation;
            }

            #region Override members

            /// <summary>
            /// Adds 26 entries, one per carry model; the orientation label only groups an entry in
            /// the menu, because Run reads CarryModel alone.
            /// </summary>
            protected override void AddInteractions(InteractionObjectPair iop, Sim actor, AbstractScopeWeapon target, List<InteractionObjectPair> results)
            {
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("guitar", "+X..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("electricGuitar", "+X..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("glassBar", "+X..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("iceCreamCarton", "+X..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("mixingBowl", "+X..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("pizzaslice", "+X..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("plateDinner", "-X..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("FireworksBigBoom", "+Y..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("babyBasket", "+Y..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("picnicBasket", "-Y..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("pot", "-Y..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("cup", "-Y..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("pizzabox", "-Y..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("fishnet", "+Z..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("book", "+Z..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("bills", "+Z..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("bakingDish", "-Z..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("birthdayCake", "-Z..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("homework", "-Z..."), target));
                // Uses the game's generic carry model constant rather than a literal name.
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition(CarrySystem.GenericCarryModelName, "Inverted..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("toyBoxToy", "Inverted..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("foodTray", "Inverted..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("fryingPan", "Inverted..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("barTray", "Inverted..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("newspaper", "Inverted..."), target));
                results.Add(new InteractionObjectPair(new SetCarryModel.Definition("harvestable", "Inverted..."), target));
            }

            public override string[] GetPath(bool isFemale)
            {
                // E.g. the "pot" entry appears under Carry Model... > -Y...
                return new[] { "Carry Model...", Orientation };
            }

            protected override string GetInteractionName(Sim a, AbstractScopeWeapon target, InteractionObjectPair interaction)
            {
                // The menu shows the raw model string.
                return CarryModel;
            }

            protected override bool Test(Sim a, AbstractScopeWeapon target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
            {
                // Returning false whenever the weapon's debug flag is off hides these entries.
                return target.isInDebugMode;
            }

            #endregion
        }

        /// <summary>
        /// Added to the weapon in OnStartup; AddInteractions turns it into the concrete per-model
        /// entries.
        /// </summary>
        public static readonly InteractionDefinition Singleton = new Definition();

        #endregion

        protected override bool Run()
        {
            // The cast yields one of the per-model definitions created in AddInteractions.
            SetCarryModel.Definition definition = InteractionDefinition as SetCarryModel.Definition;
            // A non-empty value replaces the default taken from WeaponSettings.CarryModel; a null
            // or empty value makes the getter fall back to that default.
            Target.CurrentCarryModel = definition.CarryModel;

            // The notification appears only while the weapon is in debug mode.
            if (Target.isInDebugMode)
            {
                Actor.ShowTNSIfSelectable("Changed CarryModel to " + Target.CurrentCarryModel, StyledNotification.NotificationStyle.kSystemMessage, Target.ObjectId);
            }

            return true;
        }
    }
}

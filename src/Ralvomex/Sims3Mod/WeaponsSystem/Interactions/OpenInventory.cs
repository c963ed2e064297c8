/*
 * Adds an immediate action that opens the weapon's own object inventory in the HUD. Run returns
 * false, so the action only does anything through RunFromInventory. The Test offers it only when
 * the weapon sits in the acting Sim's inventory. It also hides the action while this weapon's
 * inventory is already the open secondary inventory, so the same panel is not offered again while
 * it is shown.
 */
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.UI;
using Sims3.SimIFace;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
    internal sealed class OpenInventory : ImmediateInteraction<Sim, AbstractScopeWeapon>
    {
        protected override bool Run()
        {
            return false;
        }

        protected override bool RunFromInventory()
        {
            HudModel.OpenObjectInventoryForOwner(Target);
            return true;
        }

        public static readonly InteractionDefinition Singleton = new Definition();

        private sealed class Definition
            : ImmediateInteractionDefinition<Sim, AbstractScopeWeapon, OpenInventory>
        {
            protected override string GetInteractionName(Sim a, AbstractScopeWeapon target,
                                                         InteractionObjectPair interaction)
            {
                return LocalizationUtils.LocalizeString("ScopeWeapon", "KillingGallery");
            }

            protected override bool Test(Sim a, AbstractScopeWeapon target, bool isAutonomous,
                                         ref GreyedOutTooltipCallback greyedOutTooltipCallback)
            {
                var hudModel = Responder.Instance.HudModel as HudModel;
                if (hudModel.SecondaryInventory != null &&
                    hudModel.SecondaryInventory == target.InventoryComp.InventoryUIModel)
                {
                    return false;
                }
                // Comparing inventory parents means a weapon held in hand, or stored in another
                // Sim's inventory, does not qualify.
                return target.ItemComp.InventoryParent == a.Inventory;
            }
        }
    }
}

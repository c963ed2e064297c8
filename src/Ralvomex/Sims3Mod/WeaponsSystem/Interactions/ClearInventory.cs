/*
 * Offers an instant menu option on a scope weapon that deletes every Photograph held in the
 * weapon's own inventory, then tells the player with a notification. The definition hides the
 * option from toddlers and younger and whenever the weapon holds no photos, so the run step can
 * assume there is something to clear.
 */
using System.Collections.Generic;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Objects.HobbiesSkills;
using Sims3.SimIFace;
using Sims3.UI;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
	internal sealed class ClearInventory : ImmediateInteraction<Sim, AbstractScopeWeapon>
	{
		private sealed class Definition : ImmediateInteractionDefinition<Sim, AbstractScopeWeapon, ClearInventory>
		{
			protected override string GetInteractionName(Sim a, AbstractScopeWeapon target, InteractionObjectPair interaction)
			{
				return LocalizationUtils.LocalizeString("ScopeWeapon", "ClearGallery");
			}

			protected override bool Test(Sim a, AbstractScopeWeapon target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
			{
				if (a.SimDescription.ToddlerOrBelow)
				{
					return false;
				}
				return target.Inventory.AmountIn<Photograph>() > 0;
			}
		}

		public static readonly InteractionDefinition Singleton = new Definition();

		protected override bool RunFromInventory()
		{
			// Gathers every photo in one call, then force-removes and destroys each one; the
			// notification comes only after the loop finishes.
			List<Photograph> allPhotographs = base.Target.Inventory.FindAll<Photograph>(removeAllFromInventory: true);
			foreach (Photograph photo in allPhotographs)
			{
				base.Target.Inventory.RemoveByForce(photo);
				photo.Destroy();
			}

			base.Actor.ShowTNSIfSelectable(LocalizationUtils.LocalizeString("ScopeWeapon", "KillGalleryCleared"), StyledNotification.NotificationStyle.kCelebrityUpdate, base.Target.ObjectId);

			return true;
		}
	}
}

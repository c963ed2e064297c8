/*
 * Lets a Sim take a scope weapon out of an inventory into a weapon-holding posture. The definition
 * allows it only while the weapon is in an inventory and, when an actor is given, only if both
 * hands are empty. Running it raises the priority to maximum, installs the posture, then picks the
 * weapon up through one of two carry overloads depending on whether it implements the custom-carry
 * interface.
 */
using System;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Interactions;
using Sims3.SimIFace;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
	public class ReadyWeapon : Interaction<Sim, AbstractScopeWeapon>
	{
		public class Definition : InteractionDefinition<Sim, AbstractScopeWeapon, ReadyWeapon>
		{
			protected override string GetInteractionName(Sim a, AbstractScopeWeapon target, InteractionObjectPair interaction)
			{
				return LocalizationUtils.LocalizeString("Generic", "ReadyWeapon");
			}

			protected override bool Test(Sim actor, AbstractScopeWeapon target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
			{
				if (target.InInventory)
				{
					if (actor != null)
					{
						// The null-coalescing chain yields null only when neither hand holds
						// anything.
						return (actor.GetObjectInRightHand() ?? actor.GetObjectInLeftHand()) == null;
					}
					return true;
				}
				return false;
			}
		}

		public static readonly InteractionDefinition Singleton = new Definition();

		protected override bool RunFromInventory()
		{
			// Stays false for a null target or when posture setup or pickup throws; the caught
			// error is shown to the player rather than propagated.
			bool succeeded = false;

			try
			{
				SetPriority(InteractionPriorityLevel.Maximum);
				if (base.Target != null && !(base.Target is ICustomCarryable))
				{
					base.Actor.Posture = new HoldWeaponPosture(base.Actor, base.Target);
					succeeded = CarrySystem.PickUpFromSimInventory(base.Actor, base.Target);
				}
				// A weapon that is also ICustomCarryable gets the posture and pickup through the
				// custom-carry overload instead.
				if (base.Target is ICustomCarryable)
				{
					base.Actor.Posture = new HoldWeaponPosture(base.Actor, base.Target);
					succeeded = CarrySystem.PickUpFromSimInventory(base.Actor, base.Target as ICustomCarryable);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ShowErrorMessage("ReadyWeapon interaction", ex);
			}

			return succeeded;
		}
	}
}

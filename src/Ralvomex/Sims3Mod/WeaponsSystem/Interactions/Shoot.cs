/*
 * Fires a scope weapon by taking a screenshot from the Sim's viewpoint and turning it into a
 * photograph that records who was hit. Run holds the state-change semaphore and hides the Sim and
 * plumb bob during the capture, then restores the view, ends poses aimed at the shooter, names the
 * photo from the shot results, charges the shot cost and stores the photo. Two flags record which
 * setup steps took effect so Cleanup can undo them if Run stops partway.
 */
using System;
using System.Collections.Generic;
using Sims3.UI;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Sims3.Gameplay;
using Sims3.Gameplay.Objects.Ralvomex;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.CAS;
using Sims3.Gameplay.Careers;
using Sims3.Gameplay.Controllers;
using Sims3.Gameplay.Core;
using Sims3.Gameplay.EventSystem;
using Sims3.Gameplay.Interactions;
using Sims3.Gameplay.Objects.HobbiesSkills;
using Sims3.Gameplay.Skills;
using Sims3.Gameplay.Utilities;
using Sims3.SimIFace;
using ExceptionHandler = Ralvomex.Sims3Mod.WeaponsSystem.Utilities.ExceptionHandler;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interactions
{
	public class Shoot : Interaction<Sim, AbstractScopeWeapon>
	{
		public class Definition : InteractionDefinition<Sim, AbstractScopeWeapon, Shoot>, IUsableDuringFire
		{
			protected override bool Test(Sim actor, AbstractScopeWeapon target, bool isAutonomous, ref GreyedOutTooltipCallback greyedOutTooltipCallback)
			{
				return !CameraController.IsMapViewModeEnabled();
			}
		}

		public static readonly InteractionDefinition Singleton = new Definition();

		/// <summary>
		/// True between FadeOut and FadeIn; Cleanup reads it to unhide the Sim if Run stopped
		/// before FadeIn.
		/// </summary>
		private bool mFadedOut;

		/// <summary>
		/// Set only when the semaphore was acquired, so Cleanup releases only a semaphore this
		/// instance holds.
		/// </summary>
		private bool mTookSemaphore;

		private void FadeIn()
		{
			PlumbBob.ShowPlumbBob();
			base.Actor.SetHiddenFlags(HiddenFlags.None);
			mFadedOut = false;
		}

		private void FadeOut()
		{
			base.Actor.SetHiddenFlags(~HiddenFlags.None);
			PlumbBob.HidePlumbBob();
			mFadedOut = true;
		}

		private static string MessageTooManyPhotos()
		{
			return Photography.LocalizeString(isFemale: false, "MessageTooManyPhotos");
		}

		/// <summary>
		/// Maps a photo size to the object instance name to create; small and medium use fixed
		/// names, other sizes append the enum member name to the prefix.
		/// </summary>
		private static string GetInstanceNameForPhotographSize(PhotographSize size)
		{
			switch (size)
			{
				case PhotographSize.Small:
					return "PhotographFrameSmall";
				case PhotographSize.Medium:
					return "PhotographFrameB";
				default:
					return "PhotographFrame" + size.ToString();
			}
		}

		protected override bool Run()
		{
			bool didSucceed = false;

			ScreenGrab screenGrab = default(ScreenGrab);

			try
			{
				mTookSemaphore = GameStates.WaitForInteractionStateChangeSemaphore(base.Actor, unchecked((ExitReason)(-1458177)));

				if (!mTookSemaphore)
				{
					return false;
				}

				if (!UIUtils.IsOkayToStartModalDialog())
				{
					return false;
				}

				StandardEntry();
				BeginCommodityUpdates();
				FadeOut();
				uint originalViewMode = LotManager.GetWallsViewMode();
				LotManager.SetWallsViewMode(300u);
				PhotographSize size = base.Target.CameraTuning.MaximumSize;
				// Captures at the weapon's maximum photo size; the returned flag decides whether a
				// photograph is produced and what EndCommodityUpdates receives.
				didSucceed = ScreenGrabHelper.GrabScreen(ref screenGrab, base.Actor, PaintingStyle.BestFit, 10u, ScreenGrabHelper.SizeToFrame(size), ScreenGrabType.Avatars | ScreenGrabType.Lot | ScreenGrabType.AlwaysApproved | ScreenGrabType.Portrait | ScreenGrabType.NoNotification);
				LotManager.SetWallsViewMode(originalViewMode);
				CameraController.FinishTimeLerp();
				FadeIn();
				EndCommodityUpdates(didSucceed);
				StandardExit();

				// Any nearby Sim whose current pose interaction is posing for this shooter is told
				// to finish, searching within twice the pose wait distance.
				foreach (Sim sim in Queries.GetObjects<Sim>(base.Actor.Position, 2f * Photography.Pose.kMaxWaitDistance))
				{
					if (sim.CurrentInteraction is Photography.Pose pose && pose.mPosingForSim == base.Actor)
					{
						sim.AddExitReason(ExitReason.Finished);
					}
				}

				if (didSucceed)
				{
					List<ShotObjectInfo> list = ShotManager.ProcessShotObjects(screenGrab, base.Actor, base.Target);
					bool haveBaby = false;
					bool haveAdult = false;
					bool noConflict = false;
					string shotSimNames = "";
					// Joins names as a list, so A, B, C gives "A, B & C". A toddler or younger
					// sets haveBaby; the first living older Sim seen before any killed one sets
					// haveAdult, replaces the string with that Sim's name and stops the loop; a
					// killed older Sim blocks later haveAdult.
					for (int i = 0; i < list.Count; i++)
					{
						if (i == 0)
						{
							shotSimNames += list[i].Name;
						}
						else if (i == list.Count - 1)
						{
							shotSimNames = shotSimNames + " & " + list[i].Name;
						}
						else
						{
							shotSimNames = shotSimNames + ", " + list[i].Name;
						}
						if (list[i] is ShotSimInfo)
						{
							ShotSimInfo shotSimInfo = list[i] as ShotSimInfo;
							if (shotSimInfo.ShotSim.SimDescription.ToddlerOrBelow)
							{
								haveBaby = true;
							}
							else if (!noConflict && !shotSimInfo.IsKilled)
							{
								haveAdult = true;
								shotSimNames = shotSimInfo.Name;
								break;
							}
							else
							{
								noConflict = true;
							}
						}
					}
					PhotographInitParameters photographInitParameters = new PhotographInitParameters(base.Actor, screenGrab.Key, 0, size, screenGrab.Style, null, new SubjectScoringFunctionResult(), GameUtils.GetCurrentWorld(), default(OccupationNames), default(JobId));
					Photograph photograph = GlobalFunctions.CreateObjectOutOfWorld(GetInstanceNameForPhotographSize(size), null, photographInitParameters) as Photograph;
					string paintingName;
					if (list != null && list.Count > 0)
					{

						// Shot objects give InjureMessage when haveAdult is set, otherwise
						// HitMessage; an empty list gives MissMessage.
						paintingName = LocalizationUtils.LocalizeString("ScopeWeapon", haveAdult ? "InjureMessage" : "HitMessage", base.Actor.SimDescription.FirstName, shotSimNames).Trim();
					}
					else
					{
						paintingName = LocalizationUtils.LocalizeString("ScopeWeapon", "MissMessage", base.Actor.SimDescription.FirstName);
					}
					// A baby in the shot appends a second line to the photo's name.
					photograph.SetPaintingName(haveBaby ? paintingName + "\n" + LocalizationUtils.LocalizeString("Generic", "NoBabyShotMessage") : paintingName);
					if (base.Target.WeaponSettings.CostPerShot > 0)
					{
						if (base.Actor.Household.FamilyFunds >= base.Target.WeaponSettings.CostPerShot)
						{
							base.Actor.Household.ModifyFamilyFunds(-base.Target.WeaponSettings.CostPerShot);
						}
						else
						{
							// When funds fall short they drop to zero and the remainder goes to
							// unpaid bills: cost 40 with 25 in funds leaves 0 funds and 15 more in
							// bills.
							int amount = base.Target.WeaponSettings.CostPerShot - base.Actor.Household.FamilyFunds;
							base.Actor.Household.SetFamilyFunds(0);
							base.Actor.Household.UnpaidBills += amount;
						}
					}
					//stores
					if (base.Target.HasInventory)
					{
						base.Target.Inventory.TryToAdd(photograph);
					}
					else
					{
						base.Actor.Inventory.TryToAdd(photograph);
						// Counted after the add, so the warning shows once the actor's photo count
						// reaches the limit.
						if (base.Actor.Inventory.AmountIn<Photograph>() >= Photography.kMaxPhotosInSimInventory)
						{
							base.Actor.ShowTNSIfSelectable(MessageTooManyPhotos(), StyledNotification.NotificationStyle.kGameMessagePositive, base.Target.ObjectId, base.Actor.ObjectId);
						}
					}
					EventTracker.SendEvent(new PhotoEvent(base.Actor, photograph));
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ShowErrorMessage("Shoot interaction", ex);
			}

			return didSucceed;
		}

		protected override bool RunFromInventory()
		{
			return Run();
		}

		/// <summary>
		/// Undoes whatever Run left in place, so an exception or early return still releases the
		/// semaphore and unhides the Sim before base cleanup.
		/// </summary>
		public override void Cleanup()
		{
			if (mTookSemaphore)
			{
				GameStates.ReleaseInteractionStateChangeSemaphore();
			}

			if (mFadedOut)
			{
				FadeIn();
			}

			base.Cleanup();
		}

		/// <summary>
		/// Queues a player-cancellable, non-autonomous shot at the back of the actor's queue with
		/// the hold-weapon posture as precondition; returns whether the push succeeded.
		/// </summary>
		public static bool AddShootInteraction(Sim actor, AbstractScopeWeapon target, InteractionPriority priority)
		{
			InteractionInstance instance = Singleton.CreateInstance(target, actor, priority, isAutonomous: false, cancellableByPlayer: true);
			instance.PosturePreconditions = HoldWeaponPosture.GetPreConditions();

			return actor.InteractionQueue.PushAsContinuation(instance, enqueueFront: false);
		}
	}
}

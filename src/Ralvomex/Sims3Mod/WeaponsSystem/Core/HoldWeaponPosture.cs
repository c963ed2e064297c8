/*
 * Keeps a sim in a carrying posture for a scope weapon and polices the sim's interaction queue
 * while the posture lasts. The constructor subscribes ActorQueueChanged to the actor's
 * queue-change event and disables autonomy. OnExitPosture undoes both, so the two stay paired. On
 * each queue change the handler cancels low-priority interactions the posture cannot serve. It
 * stops listening when one above Maximum priority arrives, and ends the whole posture for
 * sleeping, eating, reading, TV or swimming. GetPreConditions builds options keyed on the same
 * commodity value the handler checks, and UnReadyWeapon is the way back to standing.
 */
namespace Ralvomex.Sims3Mod.WeaponsSystem.Core {
  using Sims3.Gameplay.Abstracts;
  using Sims3.Gameplay.ActorSystems;

  using Sims3.Gameplay.Actors;
  using Sims3.Gameplay.Autonomy;
  using Sims3.Gameplay.EventSystem;
  using Sims3.Gameplay.Interactions;
  using Sims3.Gameplay.Interfaces;
  using Sims3.Gameplay.ObjectComponents;
  using Sims3.Gameplay.Objects;
  using Sims3.Gameplay.Objects.Beds;
  using Sims3.Gameplay.Objects.FoodObjects;
  using Sims3.Gameplay.Objects.Gardening;
  using Sims3.Gameplay.Objects.Appliances;
  using Sims3.Gameplay.Skills;
  using Sims3.Gameplay.Socializing;
  using Sims3.Gameplay.Utilities;
  using Sims3.SimIFace;
  using Sims3.UI;
  using System;
  using System.Text;
  using Sims3.Gameplay.CAS;
  using Sims3.Gameplay.Objects.Electronics;
  using Sims3.Gameplay.Objects.Miscellaneous;
  
  using System.Collections.Generic;
  using System.Linq;
  using Sims3.Gameplay.Objects.CookingObjects;
  using Ralvomex.Sims3Mod.WeaponsSystem.Interactions;
  using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
  using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;

  public class HoldWeaponPosture : SimCarryingObjectPosture {

    /// <summary>
    /// Kept in a field so the same delegate can later be removed from the event; it is set to null
    /// once the posture is exiting or canceled.
    /// </summary>
    public InteractionQueue.QueueChangedCallback ActorQueueChangedCallback;
    /// <summary>
    /// Set by OnExitPosture so that a queue change arriving during exit only unsubscribes and
    /// inspects nothing.
    /// </summary>
    bool ExitingPosture = false;
    /// <summary>
    /// Cached at construction from the weapon's tooltip text and returned by Name.
    /// </summary>
    private string mCarriedName;

    public HoldWeaponPosture() {
    }
    public HoldWeaponPosture(Sim actor, AbstractScopeWeapon carriedObject)
      : base(actor, carriedObject) {
      try {
		if (carriedObject!=null) {
			mCarriedName = carriedObject.ToTooltipString();
		} else {
			mCarriedName = carriedObject.GetType().Name;
		}

        this.ActorQueueChangedCallback = new InteractionQueue.QueueChangedCallback(this.ActorQueueChanged);
        this.mActor.InteractionQueue.QueueChanged += this.ActorQueueChangedCallback;
        // Balanced by DecrementAutonomyDisabled in OnExitPosture, so the sim takes no autonomous
        // actions while holding the weapon.
        this.mActor.Autonomy.IncrementAutonomyDisabled();
      } catch (Exception ex) {
        ExceptionHandler.ShowErrorMessage("HoldWeaponPosture()", ex);
      }
    }

    /// <summary>
    /// Runs on every change to the actor's queue and handles at most one offending interaction per
    /// call, because each handling branch breaks out of the loop.
    /// </summary>
    private void ActorQueueChanged() {
      try {
        if (ExitingPosture || HasBeenCanceled) {
          ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.ActorQueueChanged()","Exiting posture - unsubscribing");
          mActor.InteractionQueue.QueueChanged -= ActorQueueChangedCallback;
          ActorQueueChangedCallback = null;
        } else {
          StringBuilder str = new StringBuilder();
          List<InteractionInstance> interactions = new List<InteractionInstance>();
          // Loops over a copy because canceling an interaction changes the live queue during the
          // loop.
          interactions.AddRange(mActor.InteractionQueue.InteractionList);

          foreach (InteractionInstance interaction in interactions) {

            // Compatible means the interaction's own posture preconditions accept this posture
            // with the carried weapon for the commodity value used in GetPreConditions; social and
            // terrain interactions are treated as compatible regardless.
            bool satisfies = interaction.PosturePreconditions != null && interaction.PosturePreconditions.Satisfies(this, this.ObjectBeingCarried, (CommodityKind)68107572);
			satisfies|= (interaction.IsSocialInteraction || interaction is TerrainInteraction); // Assume these to be OK
			InteractionPriorityLevel prio = interaction.GetPriority().Level;
			StringBuilder desc = new StringBuilder();
			desc.Append(interaction.GetType().Name).Append(satisfies?" (satisfies)":"").Append(" - ").Append(prio.ToString());

			if (!satisfies) {
				// Interactions above Maximum priority, other than UnReadyWeapon, are left queued,
				// and the handler detaches without reattaching, so later queue changes are no
				// longer inspected.
				if (prio > InteractionPriorityLevel.Maximum && !(interaction is UnReadyWeapon)) {
					ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.ActorQueueChanged()","High-Priority interaction "+interaction.GetType().Name+" (unsubscribe)");
					desc.Append(" (HighPriority)");
					mActor.InteractionQueue.QueueChanged -= ActorQueueChangedCallback;
					break;
				} else 	if (prio < InteractionPriorityLevel.High || interaction is Sim.DeathReaction) {
						ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.ActorQueueChanged()","Canceling Interaction: \n"+desc.ToString());
					desc.Append(" (canceled)");
					mActor.InteractionQueue.QueueChanged -= ActorQueueChangedCallback;
					mActor.InteractionQueue.CancelInteraction(interaction, true);
					mActor.InteractionQueue.QueueChanged += ActorQueueChangedCallback;
					break;
				} else {
					// High priority but not above Maximum: only logged, and the interaction stays
					// queued.
					ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.ActorQueueChanged()","Unsatisfied Interaction: \n"+desc.ToString()+" (might cancel posture)");
				}
			}

			// Checked for every interaction, compatible or not; a match by type, or a class named
			// exactly SwimHere, ends the posture instead of the interaction.
			if (interaction is ISleeping || interaction is BedNap || 
				interaction is ReadBook || interaction is Eat
				|| interaction is TV.WatchTV || interaction.GetType().Name=="SwimHere"
				) {
				ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.ActorQueueChanged()","Incompatitble Interaction: \n"+desc.ToString()+" (canceling posture)");
				mActor.InteractionQueue.QueueChanged -= ActorQueueChangedCallback;
				this.CancelPosture(mActor);
				break;
			} else {
				str.Append(desc).Append("\n");
			}
			
          }
        }
      } catch (Exception ex) {
        ExceptionHandler.ShowErrorMessage("HoldWeaponPosture.ActorQueueChanged()", ex);
      }
    }



    /// <summary>
    /// The way back to standing is UnReadyWeapon, targeting the actor itself at the actor's
    /// inherited priority.
    /// </summary>
    public override InteractionInstance GetStandingTransition() {

      ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.GetStandingTransition()","GetStandingTransition", true);
      return UnReadyWeapon.Singleton.CreateInstance(this.mActor, this.mActor, this.mActor.InheritedPriority(), false, false);
    }

    public override InteractionInstance GetTransition(InteractionInstance interaction) {
      return base.GetTransition(interaction);
    }

    public override void OnCancelPosture() {
      try {
        ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.OnCancelPosture()","StackTrace:\n"+ExceptionHandler.GetStackTrace());
        base.OnCancelPosture();

      } catch (Exception ex) {
        ExceptionHandler.ShowErrorMessage("HoldWeaponPosture.OnCancelPosture()", ex);
      }

    }

    public override void OnExitPosture() {
      try {
        ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.OnExitPosture()","AutonomyDisabled: "+mActor.Autonomy.AutonomyDisabled, true);
		
        // The flag and the unsubscribe come before the base exit so no queue change it raises
        // reaches the handler; the decrement pairs with the constructor's increment.
        ExitingPosture = true;
        mActor.InteractionQueue.QueueChanged -= ActorQueueChangedCallback;
        ActorQueueChangedCallback = null;
        mActor.Autonomy.DecrementAutonomyDisabled();

        base.OnExitPosture();

      } catch (Exception ex) {
        ExceptionHandler.ShowErrorMessage("HoldWeaponPosture.OnExitPosture()", ex);
      }
    }
    
    

    /// <summary>
    /// Returns null for whatever object is reset; the argument only feeds the debug message.
    /// </summary>
    public override Posture OnReset(IGameObject objectBeingReset) {
      ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.OnReset()","OnReset("+(objectBeingReset==null?"null":objectBeingReset.GetType().Name)+")", true);
      return null;
    }

    protected override void PopulateInteractions() {
      try {
        // Two interactions target the carried weapon and two target the actor; the base entries
        // are added after them.
        base.AddInteraction(TakeShot.Singleton, ObjectBeingCarried);
        base.AddInteraction(CommitSuicide.Singleton, ObjectBeingCarried);
        base.AddInteraction(UnReadyWeapon.Singleton, this.mActor);
        base.AddInteraction(TakeShotFromSim.Singleton, this.mActor);
        base.PopulateInteractions();

      } catch (Exception ex) {
        ExceptionHandler.ShowErrorMessage("HoldWeaponPosture.PopulateInteractions()", ex);
      }

    }

    /// <summary>
    /// Only UnReadyWeapon and interactions above Maximum priority are reported as removable;
    /// everything else gets false.
    /// </summary>
    public override bool RemoveInteractionFromQueue(InteractionInstance instance) {
      ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.RemoveInteractionFromQueue()","RemoveInteractionFromQueue("+instance.GetType().Name+")", true);
      return instance is UnReadyWeapon || instance.GetPriority().Level > InteractionPriorityLevel.Maximum;
    }

    /// <summary>
    /// Both checks always succeed with full value, whatever commodity or target is asked about.
    /// </summary>
    public override float Satisfaction(CommodityKind condition, IGameObject target) {
      return 1f;
    }

    public override bool Satisfies(PreconditionOptions options, IGameObject target, CommodityKind requiredCheck) {
      return true;
    }

    /// <summary>
    /// Turns toward the average position of the shooed sims and plays the shoo animation; with
    /// yield set it then loops idle, otherwise it returns right after.
    /// </summary>
    public override void Shoo(bool @yield, List<Sim> shooedSims) {
      ExceptionHandler.ShowDebugMessage("HoldWeaponPosture.Shoo", "Shoo(" + @yield + "," + (shooedSims == null ? "null" : shooedSims.Count.ToString()) + ")", false);
      Sim actor = this.mActor;
      if (actor == null)
        return;
      actor.RouteTurnToFace(base.FindAveragePosition(shooedSims));
      actor.PlaySoloAnimation("a_neutral_shoo_x", @yield);
      if (!@yield)
        return;
      actor.LoopIdle();
    }

    /// <summary>
    /// The carried weapon is reported as the posture's container.
    /// </summary>
    public override IGameObject Container { get { return ObjectBeingCarried; } }

    public override bool Implicit { get { return false; } }

    public override string Name { get { return mCarriedName; } }

    /// <summary>
    /// One option requiring the commodity value the queue handler checks, with weight 1.
    /// </summary>
    public static PreconditionOptions GetPreConditions() {
      PosturePreconditionSetData setData1 = new PosturePreconditionSetData((CommodityKind)68107572, 1f);
      PosturePreconditionOptionsData preconditionOptionsData = new PosturePreconditionOptionsData();
      preconditionOptionsData.AddOption(setData1);
      return new PreconditionOptions(preconditionOptionsData);
    }
  }



}

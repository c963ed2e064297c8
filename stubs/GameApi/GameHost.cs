// Stand-in for the game's script API: the few calls the game itself makes into the mod (start an
// object, build a pie menu, run a chosen entry, run the sims' queues), for hosts and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Interactions;
using Sims3.SimIFace;

namespace Sims3.StandIn
{
    public static class GameHost
    {
        public static void Start(GameObject obj)
        {
            obj.OnStartup();
        }

        /// <summary>
        /// The target's interactions (its inventory ones when it lies in an inventory) and those
        /// the actor's posture added for it, each expanded and kept where its test passes.
        /// </summary>
        public static List<InteractionObjectPair> PieMenu(Sim actor, GameObject target)
        {
            List<InteractionObjectPair> pairs = new List<InteractionObjectPair>(target.InInventory ? target.ItemComp.InteractionsInventory : target.Interactions);
            if (actor.Posture != null)
            {
                pairs.AddRange(actor.Posture.Interactions.Where(pair => pair.Target == target));
            }
            List<InteractionObjectPair> shown = new List<InteractionObjectPair>();
            foreach (InteractionObjectPair pair in pairs)
            {
                List<InteractionObjectPair> expanded = new List<InteractionObjectPair>();
                pair.InteractionDefinition.AddInteractions(pair, actor, target, expanded);
                foreach (InteractionObjectPair entry in expanded)
                {
                    GreyedOutTooltipCallback tooltip = null;
                    if (entry.InteractionDefinition.Test(actor, target, false, ref tooltip))
                    {
                        shown.Add(entry);
                    }
                }
            }
            return shown;
        }

        /// <summary>An entry's text: its path, then its name, joined by '/'.</summary>
        public static string Label(Sim actor, InteractionObjectPair entry)
        {
            InteractionDefinition definition = entry.InteractionDefinition;
            return string.Join("/", definition.GetPath(false).Append(definition.GetInteractionName(actor, entry.Target, entry)));
        }

        /// <summary>An immediate entry runs at once; any other is queued at user-directed priority.</summary>
        public static void Choose(Sim actor, InteractionObjectPair entry)
        {
            InteractionInstance instance = entry.InteractionDefinition.CreateInstance(entry.Target, actor, new InteractionPriority(InteractionPriorityLevel.UserDirected), false, true);
            if (instance.IsImmediate)
            {
                Run(actor, instance);
            }
            else
            {
                actor.InteractionQueue.Add(instance);
            }
        }

        /// <summary>Runs every sim's queue in order until all are empty.</summary>
        public static void RunQueues()
        {
            Sim sim;
            while ((sim = World.Objects.OfType<Sim>().FirstOrDefault(s => s.InteractionQueue.InteractionList.Count > 0)) != null)
            {
                InteractionInstance head = sim.InteractionQueue.InteractionList[0];
                sim.InteractionQueue.Running = sim.CurrentInteraction = head;
                Run(sim, head);
                sim.InteractionQueue.InteractionList.Remove(head);
                sim.InteractionQueue.Running = sim.CurrentInteraction = null;
            }
        }

        private static void Run(Sim sim, InteractionInstance instance)
        {
            GameObject target = instance.InstanceTarget as GameObject;
            bool succeeded = instance.Test() && (target != null && target.InInventory ? instance.RunFromInventory() : instance.Run());
            instance.Cleanup();
            Console.WriteLine(sim.Name + ": " + instance.GetType().Name + (succeeded ? " done" : " failed"));
        }
    }
}

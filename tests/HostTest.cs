using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralvomex.Example;
using Sims3.Gameplay.Actors;
using Sims3.StandIn;
using Xunit;

// The stand-in's world and settings are static, as the game's are: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvomex.Tests
{
    /// <summary>Drives the example host with its own commands and keeps what it prints.</summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly Host Host = new Host();
        protected readonly StringWriter Output = new StringWriter();
        private readonly TextWriter console = Console.Out;

        protected HostTest()
        {
            Console.SetOut(Output);
        }

        protected void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                Host.Execute(line);
            }
        }

        protected List<string> Menu(string actor, string target)
        {
            Sim sim = Host.Get<Sim>(actor);
            return GameHost.PieMenu(sim, Host.Named[target]).Select(entry => GameHost.Label(sim, entry)).ToList();
        }

        /// <summary>Bob readies the weapon labelled w (made of the class given, if any) and shoots at the aim point.</summary>
        protected void Shoot(string weapon, string aim)
        {
            if (weapon != null)
            {
                Run("weapon w " + weapon + " Bob");
            }
            Run("aim Bob " + aim, "choose Bob w Ready Weapon", "choose Bob w Shoot");
        }

        protected string Shown(string name)
        {
            Output.GetStringBuilder().Clear();
            Run("show " + name);
            return Output.ToString().Replace("\r", "");
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }
}

/*
 * Checks what a shot does to Sims: which death or knock-out a target gets from its own state and
 * the weapon, and the moods, relationships, arrest and firing that follow. Each test begins from
 * emptied static records of arrests and meteor strikes and two households, then adds Bob through
 * the Bob helper and places other Sims by position and room. Shots go through the HostTest Shoot
 * helper, and the outcome is read back as text from Shown or from the captured console. Where a
 * dialog must be answered, console input is swapped for prepared lines.
 */
using System.IO;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Careers;
using Sims3.Gameplay.Objects.Miscellaneous;
using Xunit;

namespace Ralvomex.Tests
{
    public class KillAndMoodTests : HostTest
    {
        /// <summary>
        /// Trait ids handed to the sim command as they stand.
        /// </summary>
        private const string Evil = "13271263770231521952", Detached = "8118019983873704704", Kind = "13271263770231521840";

        public KillAndMoodTests()
        {
            // Both lists are static, so they would keep entries from earlier tests unless emptied
            // here.
            ArrestSuspectSituation.Arrested.Clear();
            Meteor.Strikes.Clear();
            Run("household Smith funds=500 active", "household Jones");
        }

        /// <summary>
        /// Options passed by a test replace the default career rather than adding to it, so a
        /// traits-only call leaves Bob without career=77.
        /// </summary>
        private void Bob(string options = "career=77")
        {
            Run("sim Bob Smith household=Smith room=1 " + options);
        }

        /// <summary>
        /// Each row gives the target's extra sim options, a setup command run first, the weapon
        /// class and an expected fragment of Shown. A kill shows as dead with its cause, and a
        /// survivor shows its energy and hunger. For example, a vampire shot with a Bow burns, but
        /// dies to BolterBug once EP3 is installed.
        /// </summary>
        [Theory]
        [InlineData("", "", "Pistol", "dead (Starve)")]
        [InlineData("swimming", "", "Pistol", "dead (Drown)")]
        [InlineData("vampire", "", "Bow", "dead (Burn)")]
        [InlineData("vampire", "packs EP3", "Bow", "dead (BolterBug)")]
        [InlineData("vampire", "", "Pistol", "energy 100%, hunger 10%\n")]
        [InlineData("mummy", "", "FlameThrower", "dead (Burn)")]
        [InlineData("mummy", "", "Pistol", "energy 0%, hunger 10%\n")]
        [InlineData("simbot", "", "Taser", "dead (Electrocution)")]
        [InlineData("", "", "Bazooka", "dead (Meteor)")]
        [InlineData("species=Dog", "", "Pistol", "dead (Normal)")]
        [InlineData("species=Dog", "", "Phaser", "dead (Incinerate)")]
        [InlineData("ghost", "", "Pistol", "energy 0%, hunger 10%\n")]
        [InlineData("age=Toddler", "", "Pistol", "energy 0%, hunger 10%\n")]
        [InlineData("service nokill", "", "Pistol", "energy 0%, hunger 10%\n")]
        public void KillFollowsTheTargetAndTheWeaponType(string target, string setup, string weapon, string shown)
        {
            Bob();
            // Vic stands at the aim point in Bob's room with hunger 10, so a target that survives
            // shows hunger 10%.
            Run(setup, "sim Vic Tim household=Jones pos=0,0,5 room=1 hunger=10 " + target);
            Shoot(weapon, "0,0,5");
            Assert.Contains(shown, Shown("Vic"));
        }

        [Fact]
        public void MeteorWeaponDropsAMeteorOnlyOutdoors()
        {
            Bob();
            // EP2 is installed, Vic gets no room, and In stands in room 2; Meteor is picked from
            // the DebugWeapon's Weapon Type submenu once debug mode is on.
            Run("packs EP2", "sim Vic Tim pos=0,0,5 hunger=10", "sim In Doors pos=3,0,5 room=2 hunger=10", "weapon w DebugWeapon Bob", "choose Bob w Set Debug Mode On", "choose Bob w Weapon Type.../Meteor");
            Shoot(null, "0,0,5");
            Run("aim Bob 3,0,5", "choose Bob w Shoot");
            // The second shot, at In, adds no strike: Strikes holds one entry at z 5, Vic's spot,
            // and In is not dead.
            Assert.Single(Meteor.Strikes);
            Assert.Equal(5f, Meteor.Strikes[0].z);
            Assert.DoesNotContain("dead", Shown("In"));
        }

        [Fact]
        public void GrimReaperDiesOnlyAfterThePlayerAccepts()
        {
            Bob();
            Run("sim Grim Reaper pos=0,0,5 room=1 hunger=10 reaper");
            // Answers for the accept/cancel dialog, which the stub reads from the console: the
            // first shot is refused and the second accepted.
            Console_Answers("n\ny\n");
            Shoot("Pistol", "0,0,5");
            Assert.DoesNotContain("dead", Shown("Grim"));
            Run("choose Bob w Shoot");
            Assert.Contains("dead (Starve)", Shown("Grim"));
        }

        [Fact]
        public void ADyingOrDeadSimIsNotKilledAgain()
        {
            Bob();
            Run("sim Vic Tim pos=0,0,5 room=1 hunger=10");
            Run("weapon w Pistol Bob", "aim Bob 0,0,5", "choose Bob w Ready Weapon");
            Sim vic = Host.Get<Sim>("Vic");
            // A MaxDeath KillSim is queued on Vic by hand so that he is already dying.
            // Regex.Matches then requires exactly one death line after two more shots.
            vic.InteractionQueue.Add(Sims3.Gameplay.Objects.Urnstone.KillSim.Singleton.CreateInstance(vic, vic, new Sims3.Gameplay.Interactions.InteractionPriority(Sims3.Gameplay.Interactions.InteractionPriorityLevel.MaxDeath), false, false));
            Run("choose Bob w Shoot", "choose Bob w Shoot");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output.ToString(), "Vic Tim dies"));
        }

        /// <summary>
        /// The faint animation depends on species and age. A deer or a sleeping Sim fails to faint,
        /// and the assertion below expects the kFallAsleep event only when the faint succeeds.
        /// </summary>
        [Theory]
        [InlineData("", "Vic Tim enters PassOut/Enter")]
        [InlineData("age=Toddler", "Vic Tim enters Sleep/Enter")]
        [InlineData("species=Horse", "Vic Tim enters HorseSleep/Enter")]
        [InlineData("species=Cat", "Vic Tim enters PetPassOut/Enter")]
        [InlineData("species=Deer", "Vic Tim: Faint failed")]
        [InlineData("sleeping", "Vic Tim: Faint failed")]
        public void KnockOutPlaysThePassOutOfTheSpeciesAndAge(string target, string shown)
        {
            Bob();
            Run("sim Vic Tim pos=0,0,5 room=1 " + target);
            Shoot("PistolTranqOnly", "0,0,5");
            Assert.Contains(shown, Output.ToString());
            Assert.Equal(!shown.EndsWith("failed"), Output.ToString().Contains("[event] kFallAsleep Vic Tim"));
            // The energy check holds whether or not the faint played.
            Assert.Contains("energy 9", Shown("Vic"));
        }

        [Fact]
        public void KillSetsTheMoodsOfShooterVictimAndWitnesses()
        {
            Bob("traits=" + Evil);
            Run("sim Al Jones household=Jones pos=0,0,5 room=1 hunger=10", "sim Kid Jones age=Child pos=5,0,9 room=1",
                "sim Eve Fox pos=-2,0,-2 room=1 traits=" + Evil, "sim Dee Fox pos=-2,0,2 room=1 traits=" + Detached, "sim Out Side pos=-2,0,0 room=2", "sim Ray Fox pos=2,0,-2 room=1");
            // A current KillSim interaction keeps Ray from reacting as a witness.
            Host.Get<Sim>("Ray").CurrentInteraction = new Sims3.Gameplay.Objects.Urnstone.KillSim();
            Shoot("Pistol", "0,0,5");
            // Bob, with the Evil trait, enjoys the kill. Al, the victim, gets Misery -30 and
            // Horrified -60 and loses 40 with Bob. The child Kid gets half of each buff, -15 and
            // -30, plus Upset, and loses 24. Eve, also Evil, is pleased and gains 15 with Bob.
            Assert.Contains("buffs: Steamed 20, Delighted 25, Adrenaline 15\n", Shown("Bob"));
            Assert.Contains("buffs: Misery -30, Horrified -60\n  queue: \n  relationships: Bob -40", Shown("Al"));
            Assert.Contains("buffs: Misery -15, Horrified -30, Upset -15\n  queue: \n  relationships: Bob -24\n", Shown("Kid"));
            Assert.Contains("buffs: Delighted 25, Amused 6\n  queue: \n  relationships: Bob 15", Shown("Eve"));
            // The Detached Dee, Out in another room and the busy Ray all stay unchanged.
            Assert.Contains("buffs: \n  queue: \n  relationships: \n", Shown("Dee"));
            Assert.Contains("buffs: \n  queue: \n  relationships: \n", Shown("Out"));
            Assert.Contains("buffs: \n  queue: \n  relationships: \n", Shown("Ray"));
        }

        [Fact]
        public void NonLethalInjuryHalvesTheMoodsAndAStealthShotIsNotRecognisedFar()
        {
            Bob();
            Run("sim Al Jones household=Jones pos=0,0,5 room=1", "sim Cy Jones household=Jones pos=8,0,10 room=1");
            Shoot("PistolTranqOnly", "0,0,5");
            // The tranquilliser's injury gives Al only Misery -7 and loses him 5 with Bob.
            Assert.Contains("buffs: Misery -7\n  queue: \n  relationships: Bob -5\n", Shown("Al"));
            Run("aim Bob 8,0,10", "choose Bob w Shoot");
            // Bob, with no traits, gets no buffs. Cy, shot from further away, takes Misery -7 but
            // no relationship change with Bob.
            Assert.Contains("buffs: \n", Shown("Bob"));
            Assert.Contains("buffs: Misery -7\n  queue: \n  relationships: \n", Shown("Cy"));
        }

        [Fact]
        public void KindWitnessOfAnInjuryNeverCallsThePolice()
        {
            Bob();
            Run("sim Al Jones household=Jones pos=0,0,10 room=1", "sim Kim Fox pos=1,0,0 room=1 traits=" + Kind);
            Shoot("Pistol", "0,0,10");
            // The pistol at 10 units only fells Al, and the Kind witness Kim calls no one, so
            // Arrested stays empty.
            Assert.Contains("Al Jones: Faint done", Output.ToString());
            Assert.Empty(ArrestSuspectSituation.Arrested);
        }

        [Theory]
        [InlineData("77", true)]
        [InlineData("13271263761804595312", false)]
        public void CaughtShooterIsArrestedAndFiredForAKillUnlessPolice(string career, bool fired)
        {
            Bob("career=" + career);
            Run("sim Al Jones household=Jones pos=0,0,5 room=1", "sim Ann Jones household=Jones pos=9,0,9 room=3", "weapon w Pistol Bob");
            // MoodManager is driven directly here: one victim with Energy 0 is added, then
            // GotCaught is called.
            MoodManager moods = new MoodManager(Host.Get<Sim>("Bob"), Host.Get<AbstractScopeWeapon>("w"));
            moods.AddVictim(new ShotSimInfo(Host.Get<Sim>("Al")) { Energy = 0 });
            moods.GotCaught();
            // Bob is arrested for either career, but only with career 77 does he lose his
            // occupation; Ann, of the victim's household in room 3, turns Furious and Betrayed.
            Assert.Equal(new[] { Host.Get<Sim>("Bob") }, ArrestSuspectSituation.Arrested);
            Assert.Equal(fired, Host.Get<Sim>("Bob").Occupation == null);
            Assert.Contains("buffs: Furious -15, Betrayed -15\n  queue: \n  relationships: Bob -32", Shown("Ann"));
        }

        [Fact]
        public void CommitSuicideKillsTheCarrierWithItsWeaponsDeath()
        {
            Bob();
            // The pistol's suicide death is Starve, the same cause as a pistol kill in the rows
            // above.
            Run("weapon w Pistol Bob", "choose Bob w Ready Weapon", "choose Bob w Commit Suicide");
            Assert.Contains("dead (Starve)", Shown("Bob"));

            Run("sim Sue Smith", "weapon d DebugWeapon Sue", "choose Sue d Ready Weapon");
            // The DebugWeapon offers Commit Suicide only in debug mode, and then kills by
            // Electrocution.
            Assert.DoesNotContain("Commit Suicide", Menu("Sue", "d"));
            Run("choose Sue d Set Debug Mode On", "choose Sue d Commit Suicide");
            Assert.Contains("dead (Electrocution)", Shown("Sue"));
        }

        private void Console_Answers(string lines)
        {
            // Later reads by the console dialog take these lines in order, one per question.
            System.Console.SetIn(new StringReader(lines));
        }
    }
}

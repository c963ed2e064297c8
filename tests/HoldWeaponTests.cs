/*
 * Checks the hold-weapon flow through the example host by driving Bob with the host's text
 * commands. Each test starts from the same setup: an active household, and Bob with a Pistol
 * labelled gun and a DebugWeapon labelled dbg in his inventory. Results are read from pie-menu
 * labels, Bob's posture, hands, autonomy, buffs and interaction queue, and the console output that
 * HostTest captures. Menu gives the labels an actor may choose on a target, with submenu steps
 * joined by slashes, so most assertions compare whole menus in order.
 */
using System.Linq;
using Ralvomex.Sims3Mod.WeaponsSystem.Core;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.ActorSystems;
using Xunit;

namespace Ralvomex.Tests
{
    public class HoldWeaponTests : HostTest
    {
        /// <summary>
        /// Looked up on every read, so it always names the Bob of this test's own host.
        /// </summary>
        private Sim Bob => Host.Get<Sim>("Bob");

        public HoldWeaponTests()
        {
            // xUnit makes a new instance for each test, so this setup runs before every test,
            // after the HostTest constructor has already redirected the console.
            Run("household Smith funds=100 active", "sim Bob Smith household=Smith room=1", "weapon gun Pistol Bob", "weapon dbg DebugWeapon Bob");
        }

        [Fact]
        public void InventoryMenuShowsOnlyWhatTheWeaponAllows()
        {
            Run("weapon sg Shotgun Bob", "weapon zap Taser Bob");
            // The Shotgun's whole menu is compared in order: readying, the gallery and two ammo
            // types, with no Intensity, Weapon Type or Carry Model entries.
            Assert.Equal(new[] { "Ready Weapon", "Killing Gallery", "Ammo Type.../Bullet", "Ammo Type.../Rubber Bullet" }, Menu("Bob", "sg"));
            // Skip(2) passes over the first two entries so that only the Taser's two Intensity
            // choices, Kill and Stun, are compared.
            Assert.Equal(new[] { "Intensity.../Kill", "Intensity.../Stun" }, Menu("Bob", "zap").Skip(2));
            // Before debug mode, the DebugWeapon hides its Weapon Type and Carry Model submenus.
            Assert.DoesNotContain(Menu("Bob", "dbg"), e => e.StartsWith("Weapon Type") || e.StartsWith("Carry Model"));

            // Once debug mode is on, the toggle's label reads Off, and the hidden submenus appear,
            // including ten Intensity entries.
            Run("choose Bob dbg Set Debug Mode On");
            Assert.Contains("Set Debug Mode Off", Menu("Bob", "dbg"));
            Assert.Contains("Weapon Type.../Meteor", Menu("Bob", "dbg"));
            Assert.Contains("Carry Model.../+X.../guitar", Menu("Bob", "dbg"));
            Assert.Equal(10, Menu("Bob", "dbg").Count(e => e.StartsWith("Intensity")));

            // A single photograph added to the pistol's inventory is enough to bring Clear Gallery
            // into its menu.
            Host.Get<AbstractScopeWeapon>("gun").Inventory.TryToAdd(new Sims3.Gameplay.Objects.HobbiesSkills.Photograph());
            Assert.Contains("Clear Gallery", Menu("Bob", "gun"));
        }

        [Fact]
        public void ChoicesStickAndDebugModeNotifies()
        {
            AbstractScopeWeapon weapon = Host.Get<AbstractScopeWeapon>("dbg");
            // Choices can be picked by a full submenu path or by their bare last label (guitar,
            // Stun), and each must stick on the weapon.
            Run("choose Bob dbg Set Debug Mode On", "choose Bob dbg Weapon Type.../Laser", "choose Bob dbg guitar", "choose Bob dbg Stun");
            Assert.Equal(WeaponType.Laser, weapon.CurrentWeaponType);
            Assert.Equal(AmmoType.Stun, weapon.CurrentAmmoType);
            // After these choices, the weapon's damage is expected to be 10.
            Assert.Equal(10, weapon.WeaponDamage);
            // Each choice must be announced on the console as a Changed line, and debug mode as
            // Debug mode on!.
            string shown = Output.ToString();
            Assert.Contains("Debug mode on!", shown);
            Assert.Contains("Changed WeaponType to Laser", shown);
            Assert.Contains("Changed CarryModel to guitar", shown);
            Assert.Contains("Changed AmmoType to Stun", shown);

            // Un-Ready is chosen on Bob himself, not on the weapon. In debug mode, leaving the
            // posture shows a dialog, and the hold uses the guitar model picked above.
            Run("choose Bob dbg Ready Weapon", "choose Bob Bob Un-Ready Weapon");
            Assert.Contains("[dialog] HoldWeaponPosture.OnExitPosture()", Output.ToString());
            Assert.Contains("carries DebugWeapon as guitar", Output.ToString());
        }

        [Fact]
        public void ReadyWeaponHoldsItInTheRightHand()
        {
            Run("choose Bob gun Ready Weapon");
            // Once the pistol is readied, it moves from the inventory to Bob's right hand under
            // the homework carry model, and his autonomy is switched off.
            Assert.IsType<HoldWeaponPosture>(Bob.Posture);
            Assert.Same(Host.Named["gun"], Bob.GetObjectInRightHand());
            Assert.Equal("homework", Bob.CarryModel);
            Assert.False(Host.Named["gun"].InInventory);
            Assert.True(Bob.Autonomy.AutonomyDisabled);
            // Readying changes the menus: the held weapon offers only Shoot and Commit Suicide,
            // Bob offers Un-Ready and Shoot 2, and the other weapon can no longer be readied.
            Assert.Equal(new[] { "Shoot", "Commit Suicide" }, Menu("Bob", "gun"));
            Assert.Equal(new[] { "Un-Ready Weapon", "Shoot 2" }, Menu("Bob", "Bob"));
            Assert.DoesNotContain("Ready Weapon", Menu("Bob", "dbg"));
        }

        /// <summary>
        /// A pistol marked ICustomCarryable, so that readying takes the custom-carry path.
        /// </summary>
        private class CustomCarryPistol : Sims3.Gameplay.Objects.Ralvomex.Pistol, ICustomCarryable { }

        [Fact]
        public void ReadyWeaponPicksUpACustomCarryWeaponOnce()
        {
            CustomCarryPistol weapon = new CustomCarryPistol();
            // AddWeapon places an instance made here under a label, which lets a test-only
            // subclass be used.
            Host.AddWeapon("custom", weapon, Bob);
            Run("choose Bob custom Ready Weapon");
            // The done line and the same instance in Bob's right hand show that the pick-up
            // happened.
            Assert.Contains("ReadyWeapon done", Output.ToString());
            Assert.Same(weapon, Bob.GetObjectInRightHand());
        }

        [Fact]
        public void HeldWeaponScreensTheQueue()
        {
            // While the weapon is held, each queued interaction is screened. A user-directed Eat
            // is cancelled, while the terrain interaction and the High-priority ReadBook stay
            // behind UnReadyWeapon.
            Run("choose Bob gun Ready Weapon", "queue Bob Eat UserDirected", "queue Bob Terrain UserDirected", "queue Bob ReadBook High");
            Assert.Equal(new[] { "UnReadyWeapon", "TerrainInteraction", "ReadBook" }, Bob.InteractionQueue.InteractionList.Select(i => i.GetType().Name));
            Assert.Contains("Eat cancelled", Output.ToString());

            // Running the queue starts with UnReadyWeapon, which ends the posture and returns the
            // gun to the inventory.
            Run("run");
            Assert.Null(Bob.Posture);
            Assert.True(Host.Named["gun"].InInventory);
        }

        [Fact]
        public void InteractionAboveMaximumStopsTheScreening()
        {
            // Only the number of queued entries is checked here, not which ones they are; the hold
            // posture must survive the MaxDeath interaction.
            Run("choose Bob gun Ready Weapon", "queue Bob Eat MaxDeath", "queue Bob Eat UserDirected");
            Assert.Equal(2, Bob.InteractionQueue.InteractionList.Count);
            Assert.IsType<HoldWeaponPosture>(Bob.Posture);
        }

        [Fact]
        public void UnReadyWeaponPutsItAwayAndEndsTheHold()
        {
            Run("choose Bob gun Ready Weapon");
            // A buff added by its raw id; un-readying is expected to remove it, leaving Buffs
            // empty.
            Bob.BuffManager.AddElement((BuffNames)344525470628757824UL, 10, 80f, default(Origin));
            // Once the weapon is put away, a user-directed Eat is no longer screened and stays as
            // the only queued interaction.
            Run("choose Bob Bob Un-Ready Weapon", "queue Bob Eat UserDirected");
            Assert.Null(Bob.Posture);
            Assert.Null(Bob.GetObjectInRightHand());
            Assert.True(Host.Named["gun"].InInventory);
            Assert.False(Bob.Autonomy.AutonomyDisabled);
            Assert.Empty(Bob.BuffManager.Buffs);
            Assert.Single(Bob.InteractionQueue.InteractionList);
        }
    }
}

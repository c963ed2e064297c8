/*
 * Checks a single shot from aim to outcome: which Sims and objects fall within range and the hit
 * box around the aim point, how damage and knock-outs spread among them, and what each kind of
 * object does when hit. Every test starts with Bob in an active household with 100 in funds, plus
 * a second household. Each shot leaves a captioned photograph in the weapon's inventory and
 * charges Bob's household. Energy reads a Sim's motive and Gallery lists those captions, which is
 * how most tests tell what was hit.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Controllers;
using Sims3.Gameplay.Objects.HobbiesSkills;
using Sims3.SimIFace;
using Xunit;

namespace Ralvomex.Tests
{
    public class ShootingTests : HostTest
    {
        public ShootingTests()
        {
            Run("household Smith funds=100 active", "household Jones", "sim Bob Smith household=Smith room=1");
        }

        /// <summary>
        /// Energy starts at 100 for the Sims here, so 100 after a shot means untouched.
        /// </summary>
        private float Energy(string sim) => Host.Get<Sim>(sim).Motives.GetValue(CommodityKind.Energy);

        /// <summary>
        /// Casts every inventory item to Photograph, so any other item there would throw.
        /// </summary>
        private string[] Gallery(string weapon) => Host.Get<AbstractScopeWeapon>(weapon).Inventory.Items.Select(p => ((Photograph)p).PaintingName).ToArray();

        [Fact]
        public void ShootAndShoot2EachRunOneShootWithTheShooterHiddenOnlyDuringTheGrab()
        {
            Run("sim Al Jones household=Jones pos=0,0,10 room=1");
            Shoot("Pistol", "0,0,10");
            // Shoot 2 is chosen on Bob himself. Each route runs one Shoot and adds one photo, and
            // afterwards Bob is unhidden and his energy unchanged.
            Run("choose Bob Bob Shoot 2");
            Assert.Equal(2, Regex.Matches(Output.ToString(), "Bob Smith: Shoot done").Count);
            Assert.Equal(2, Gallery("w").Length);
            Assert.Equal(HiddenFlags.None, Host.Get<Sim>("Bob").Hidden);
            Assert.Equal(100f, Energy("Bob"));

            // With the camera's aim points emptied, the next Shoot fails, and Bob must still be
            // unhidden after the failure.
            CameraController.AimPoints.Clear();
            Run("choose Bob w Shoot");
            Assert.Contains("Bob Smith: Shoot failed", Output.ToString());
            Assert.Equal(HiddenFlags.None, Host.Get<Sim>("Bob").Hidden);
        }

        [Fact]
        public void SimsBeyondMaximumRangeAreNotTaken()
        {
            // Al, 35 units away, is out of the Shotgun's reach, so the caption says missed and his
            // energy stays at 100.
            Run("sim Al Jones household=Jones pos=0,0,35 room=1");
            Shoot("Shotgun", "0,0,35");
            Assert.Equal(new[] { "Bob missed" }, Gallery("w"));
            Assert.Equal(100f, Energy("Al"));
        }

        [Fact]
        public void OnlyTheBoxAroundTheAimPointIsHit()
        {
            // The box reaches further right of the aim point than left of it.
            Run("sim Al Jones household=Jones pos=2,0,10 room=1", "object tv TV pos=0.38,0,10", "object left TV pos=-0.38,0,10");
            Shoot("Pistol", "0,0,10");
            // At the same 0.38 offset, only the tv at positive x is captioned, and Al at x 2 lies
            // outside the box.
            Assert.Equal(new[] { "Bob shot tv" }, Gallery("w"));
            Assert.Equal(100f, Energy("Al"));
        }

        [Fact]
        public void DamageIsHandedOnNearestFirst()
        {
            // Cy is created before Al but stands behind him, so the order tested is by distance:
            // both lose energy, Al more.
            Run("sim Cy Jones household=Jones pos=0,0,12 room=1 hunger=80", "sim Al Jones household=Jones pos=0,0,10 room=1");
            Shoot("MidRangeRifle", "0,0,10");
            Assert.True(Energy("Al") < Energy("Cy"));
            Assert.True(Energy("Cy") < 100f);
        }

        [Fact]
        public void KnockOutWeaponStopsAtTheFirstSimItFells()
        {
            Run("sim Al Jones household=Jones pos=0,0,10 room=1", "sim Cy Jones household=Jones pos=0,0,12 room=1");
            // The tranquilliser fells Al, the nearer Sim, and the shot ends there, leaving Cy
            // untouched.
            Shoot("PistolTranqOnly", "0,0,10");
            Assert.Contains("Al Jones: Faint done", Output.ToString());
            Assert.DoesNotContain("Cy Jones: Faint", Output.ToString());
            Assert.Equal(100f, Energy("Cy"));
        }

        /// <summary>
        /// Each row places object x at the aim point, with | separating setup commands, and expects
        /// a state fragment from Shown. For example, a Pistol breaks a TV, a Taser leaves it on,
        /// and a Bazooka destroys it once EP3 is installed.
        /// </summary>
        [Theory]
        [InlineData("Pistol", "object x TV", "x (TV), broken, on")]
        [InlineData("Bazooka", "object x GameObject cleanable", "x (GameObject), Dirty")]
        [InlineData("Pistol", "object x Fireworks", "x (Fireworks), launched")]
        [InlineData("Pistol", "object x Candle", "x (Candle), on")]
        [InlineData("Bazooka", "object x GiantBoulder", "x (GiantBoulder), destroyed")]
        [InlineData("Pistol", "object x Urnstone", "x (Urnstone), ghost spawned")]
        [InlineData("Bazooka", "object x LightGameObject on", "x (LightGameObject), charred")]
        [InlineData("Pistol", "object x InsectJig", "x (InsectJig), effect stopped")]
        [InlineData("Pistol", "object x Sculpture", "x (Sculpture), charred")]
        [InlineData("Pistol", "object x InsectTerrarium", "x (InsectTerrarium), destroyed")]
        [InlineData("Pistol", "object x RubberDucky", "x (RubberDucky), destroyed")]
        [InlineData("Bazooka", "packs EP3|object x TV", "x (TV), destroyed")]
        [InlineData("Taser", "object x GameObject cleanable", "x (GameObject), SemiDirty")]
        [InlineData("Taser", "object x TV", "x (TV), on")]
        [InlineData("Taser", "object x Stereo on", "x (Stereo)\n")]
        [InlineData("Taser", "object x Urnstone repairable", "x (Urnstone), fog")]
        [InlineData("Taser", "object x LightGameObject", "x (LightGameObject), on")]
        public void ShotObjectsTakeTheEffectOfTheirKind(string weapon, string setup, string shown)
        {
            // The position is appended before splitting, so only the last command, the one making
            // the object, receives it.
            Run((setup + " pos=0,0,5").Split('|'));
            Shoot(weapon, "0,0,5");
            Assert.Contains(shown, Shown("x"));
        }

        [Fact]
        public void IncendiaryAmmoSetsADetonatableObjectOnFire()
        {
            // Incendiary is chosen by its bare label after debug mode is turned on.
            Run("packs EP3", "object x TV pos=0,0,5", "weapon w DebugWeapon Bob", "choose Bob w Set Debug Mode On", "choose Bob w Incendiary");
            Shoot(null, "0,0,5");
            Assert.Contains("x catches fire", Output.ToString());
        }

        [Fact]
        public void PhotoIsCaptionedAfterTheHitsAndPaidFor()
        {
            Run("sim Al Jones household=Jones pos=0,0,10 room=1 hunger=100", "sim Tod Jones household=Jones age=Toddler pos=0.3,0,12 room=1", "object tv TV pos=4,0,4", "object lamp Candle pos=6,0,6");
            Shoot("Pistol", "0,0,10");
            // Tod, a toddler in the box, is left out of the caption, and the tv and lamp are out
            // of reach from this aim.
            Assert.Equal(new[] { "Bob injured Al Jones" }, Gallery("w"));
            // A pistol shot costs 8 here: 100 falls to 92.
            Assert.Equal(92, Host.Get<Sim>("Bob").Household.FamilyFunds);

            Run("household Smith funds=30", "aim Bob 5,0,5", "choose Bob w Shoot", "aim Bob 0,0,-5", "choose Bob w Shoot");
            Assert.Equal("Bob shot tv & lamp", Gallery("w")[1]);
            Assert.Equal("Bob missed", Gallery("w")[2]);
            // Aiming between the tv and the lamp captions both, and aiming at nothing gives
            // missed. With funds reset to 30, the two shots leave 30 - 8 - 8 = 14.
            Assert.Equal(14, Host.Get<Sim>("Bob").Household.FamilyFunds);

            // The pistol must be un-readied before the bazooka can be readied.
            Run("weapon b Bazooka Bob", "aim Bob 0,0,12", "choose Bob Bob Un-Ready Weapon", "choose Bob b Ready Weapon", "choose Bob b Shoot");
            Assert.Equal(0, Host.Get<Sim>("Bob").Household.FamilyFunds);
            // The bazooka shot costs more than the 14 left, so funds stop at 0 and the 36 still
            // owed goes to unpaid bills, 50 in all.
            Assert.Equal(36, Host.Get<Sim>("Bob").Household.UnpaidBills);
            // The toddler near the aim point is not shot, and the caption ends with a note saying
            // so.
            Assert.EndsWith("\n(Babies and toddlers can't be shot.)", Gallery("b")[0]);
        }

        [Fact]
        public void DebugModeShowsTheTargets()
        {
            Run("object tv TV pos=0,0,5", "weapon w DebugWeapon Bob", "choose Bob w Set Debug Mode On");
            Shoot(null, "0,0,5");
            // Carriage returns are removed so that the newline-separated expectations match on any
            // platform.
            string shown = Output.ToString().Replace("\r", "");
            Assert.Contains("[kDebugAlert] Bob Smith: Captured 1 Objects:\n*tv", shown);
            Assert.Contains("\n1 objects on line of Fire:\n*tv", shown);
        }

        [Fact]
        public void KillingGalleryShowsThePhotosAndClearGalleryDestroysThem()
        {
            Shoot("Pistol", "0,0,10");
            Run("choose Bob Bob Un-Ready Weapon", "choose Bob w Killing Gallery");
            Assert.Contains("[inventory] w: Bob missed", Output.ToString());
            // After the gallery has been opened in the inventory view, Killing Gallery is no
            // longer offered on the weapon.
            Assert.DoesNotContain("Killing Gallery", Menu("Bob", "w"));

            Photograph photo = (Photograph)Host.Get<AbstractScopeWeapon>("w").Inventory.Items[0];
            // Clear Gallery destroys each photo rather than only removing it, announces the
            // clearing, and is no longer offered once the gallery is empty.
            Run("choose Bob w Clear Gallery");
            Assert.True(photo.Destroyed);
            Assert.Empty(Gallery("w"));
            Assert.Contains("The killing gallery is cleared.", Output.ToString());
            Assert.DoesNotContain("Clear Gallery", Menu("Bob", "w"));
        }
    }
}

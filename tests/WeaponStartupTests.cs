/*
 * Drives a scripted host through text commands that create a sim with four weapons, then checks
 * their menus, camera tuning and damage.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.Objects.HobbiesSkills;
using Sims3.UI;
using Xunit;

namespace Ralvomex.Tests
{
    public class WeaponStartupTests : HostTest
    {
        [Fact]
        public void StartedWeaponOffersItsInventoryMenuAndFollowsItsSettings()
        {
            // The second word of each weapon command is the handle that Menu and Host.Get use
            // later.
            Run("sim Bob Smith", "weapon gun Pistol Bob", "weapon dbg DebugWeapon Bob", "weapon sg Shotgun Bob", "weapon dart PistolTranqOnly Bob");

            // The array comparison requires exactly these two entries, in this order.
            Assert.Equal(new[] { "Ready Weapon", "Killing Gallery" }, Menu("Bob", "gun"));
            Assert.Contains("Set Debug Mode On", Menu("Bob", "dbg"));
            CameraTuning tuning = Host.Get<AbstractScopeWeapon>("dbg").CameraTuning;
            Assert.Equal((PhotographZoom)2, tuning.MaximumZoom);
            Assert.Equal(PhotographSize.Small, tuning.MaximumSize);
            Assert.Equal(CameraQuality.Poor, tuning.CameraQuality);

            AbstractScopeWeapon shotgun = Host.Get<AbstractScopeWeapon>("sg");
            Assert.Equal(160, shotgun.WeaponDamage);
            // The same shotgun object drops from 160 to 20 damage once this choice is made.
            Run("choose Bob sg Rubber Bullet");
            Assert.Equal(20, shotgun.WeaponDamage);
            Assert.Equal(10, Host.Get<AbstractScopeWeapon>("dart").WeaponDamage);
        }
    }
}

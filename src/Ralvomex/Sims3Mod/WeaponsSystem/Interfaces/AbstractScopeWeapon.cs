/*
 * Base for scope weapons built on the game's Camera object and carried by Sims. Subclasses supply
 * a WeaponSetting, but each read creates a fresh instance, so the choices a player can change
 * (ammo type, weapon type, carry model) are cached in this class's own fields and filled lazily
 * from the settings on first read. The current ammo type decides damage and the lethal and
 * knockout flags, camera tuning is derived from the settings, OnStartup rebuilds the interaction
 * lists, and the carry members report whether a Sim holds this exact weapon.
 */
using Sims3.Gameplay.Actors;
using Ralvomex.Sims3Mod.WeaponsSystem.Interactions;
using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
using Sims3.Gameplay.Objects.HobbiesSkills;
using Sims3.Gameplay.ObjectComponents;
using Sims3.Gameplay.Skills;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Interfaces;
using System;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Interfaces
{
    public abstract class AbstractScopeWeapon : Camera, ICarryable, IBaseCarryable, IHasRouteRadius
    {
        /// <summary>
        /// Gates SetCarryModel's menu entries and its notification; off by default.
        /// </summary>
        internal bool isInDebugMode = false;

        #region Properties

        /// <summary>
        /// Subclasses return a new instance on each get, so changes to the
        /// returned object are not kept.
        /// </summary>
        public abstract WeaponSetting WeaponSettings
        {
            get;
        }

        public virtual bool IsKnockOutWeapon
        {
            get
            {
                // AmmoType is combined as bit flags; true when the current ammo is TranqDart or
                // Stun.
                return (CurrentAmmoType & (AmmoType.TranqDart | AmmoType.Stun)) != 0;
            }
        }

        public virtual bool IsLethalWeapon
        {
            get
            {
                // Lethal only when no rubber bullet, dart or stun bit is set, so RubberBullet
                // counts as neither lethal nor knockout.
                return (CurrentAmmoType & (AmmoType.RubberBullet | AmmoType.TranqDart | AmmoType.Stun)) == 0;
            }
        }

        private AmmoType currentAmmoType;
        public AmmoType CurrentAmmoType
        {
            get
            {
                // None means unset: the first read picks the first value, in Enum.GetValues order,
                // that the settings allow, e.g. Bullet for PistolWithSilencer; if none matches,
                // the value stays None and the scan repeats on the next read.
                if (currentAmmoType == AmmoType.None)
                {
                    foreach (AmmoType ammoType in Enum.GetValues(typeof(AmmoType)))
                    {
                        if (ammoType != AmmoType.None && ((this.WeaponSettings.AmmoTypes & ammoType) == ammoType))
                        {
                            this.currentAmmoType = ammoType;
                            break;
                        }
                    }
                }
                return this.currentAmmoType;
            }
            set
            {
                currentAmmoType = value;
            }
        }



        /// <summary>
        /// A null container marks the weapon type as not yet loaded, apart from any WeaponType
        /// value it might hold.
        /// </summary>
        private class WeaponTypeContainer
        {
            public WeaponType CurrentType;
        }
        private WeaponTypeContainer currentWeaponType;
        public WeaponType CurrentWeaponType
        {
            get
            {
                if (currentWeaponType == null)
                {
                    currentWeaponType = new WeaponTypeContainer();
                    currentWeaponType.CurrentType = this.WeaponSettings.WeaponType;
                }
                return currentWeaponType.CurrentType;
            }

            // Creates the container without reading settings, so a value set before any read is
            // kept.
            internal set
            {
                if (currentWeaponType == null)
                {
                    currentWeaponType = new WeaponTypeContainer();
                }
                currentWeaponType.CurrentType = value;
            }
        }


        private string currentCarryModel;
        public string CurrentCarryModel
        {
            get
            {
                // A null or empty value means the default from the settings is used, and the
                // cached result is then reused.
                if (String.IsNullOrEmpty(currentCarryModel))
                {
                    currentCarryModel = WeaponSettings.CarryModel;
                }
                return currentCarryModel;
            }
            set
            {
                currentCarryModel = value;
            }
        }

        public double WeaponDamage
        {
            get
            {
                double weaponDamage;
                // E.g. with Damage 100: RubberBullet gives 12.5, TranqDart and Stun give a fixed
                // 10 whatever the damage, and Bullet or any other type gives the full 100.
                switch (this.CurrentAmmoType)
                {
                    case AmmoType.RubberBullet:
                        weaponDamage = this.WeaponSettings.Damage / 8.0;
                        break;

                    case AmmoType.TranqDart:
                        weaponDamage = 10.0;
                        break;

                    case AmmoType.Stun:
                        weaponDamage = 10.0;
                        break;

                    default:
                        weaponDamage = this.WeaponSettings.Damage;
                        break;
                }
                return weaponDamage;
            }
        }

        public override CameraTuning CameraTuning
        {
            get
            {
                CameraTuning cameraTuning = null;
                // Returns null tuning when the settings are null.
                if (this.WeaponSettings != null)
                {
                    cameraTuning = new CameraTuning();
                    cameraTuning.MaximumSize = PhotographSize.Small;
                    // The integer MaximumZoom is cast to PhotographZoom and used for both fields,
                    // so the zoom upgrade adds nothing.
                    cameraTuning.MaximumZoom = (PhotographZoom)this.WeaponSettings.MaximumZoom;
                    cameraTuning.MaximumZoomWithZoomUpgrade = (PhotographZoom)this.WeaponSettings.MaximumZoom;
                    cameraTuning.SkillGainMultiplier = 0.01f;
                    cameraTuning.ValueMultiplier = 0.01f;
                    cameraTuning.CameraQuality = Sims3.UI.CameraQuality.Poor;
                }
                return cameraTuning;
            }
        }

        #endregion

        #region Event handling

        public override void OnStartup()
        {
            try
            {
                base.OnStartup();

                ItemComponent itemComp = this.ItemComp;
                if (itemComp != null)
                {
                    // Removes any inventory interactions present after base.OnStartup so that only
                    // the ones added below remain.
                    itemComp.InteractionsInventory.Clear();
                }
                AddInteraction(SetAmmoType.Singleton);
                AddInteraction(SetWeaponType.Singleton);
                AddInteraction(SetCarryModel.Singleton);

                AddInventoryInteraction(ReadyWeapon.Singleton);
                AddInventoryInteraction(OpenInventory.Singleton);
                AddInventoryInteraction(ClearInventory.Singleton);
                AddInventoryInteraction(SetAmmoType.Singleton);
                AddInventoryInteraction(SetWeaponType.Singleton);
                AddInventoryInteraction(SetCarryModel.Singleton);

                AddInteraction(SetDebug.Singleton);
                AddInventoryInteraction(SetDebug.Singleton);
            }
            catch (Exception ex)
            {
                // Startup errors are shown and swallowed; interactions added before the failure
                // stay registered.
                ExceptionHandler.ShowErrorMessage("StartUp - " + this.GetType().Name, ex);
            }
        }

        #endregion
        #region Sims3 event handling
        public override bool IsLiveDraggingEnabled()
        {
            return true;
        }

        public override bool HandToolAllowDragDrop(IGameObject objectToDrop)
        {
            return true;
        }
        #endregion

        protected override bool HandToolAllowUserPickupOnCommunityLot()
        {
            return true;
        }

        #region IBaseCarryable members

        public bool IsBeingCarried(Sim carryingSim)
        {
            try
            {
                // A null argument means: check the Sim this weapon is parented to, if any.
                if (carryingSim == null && this.Parent != null && this.Parent is Sim)
                {
                    carryingSim = this.Parent as Sim;
                }
                if (carryingSim != null)
                {
                    // The right hand is checked first; the left hand is checked only when the
                    // right hand is empty.
                    GameObject heldObject = carryingSim.GetObjectInRightHand() ?? carryingSim.GetObjectInLeftHand();
                    // Requires the held object to be this same object, by ObjectId, and the Sim to
                    // have a carry state machine.
                    return ((heldObject != null) && (heldObject is AbstractScopeWeapon) && (heldObject.ObjectId == this.ObjectId) && (carryingSim.CarryStateMachine != null));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowErrorMessage(this.GetType().Name + ".IsBeingCarried()", ex);
            }
            // Reached when there is no Sim or when an exception was caught.
            return false;
        }

        public virtual string CarryModelName
        {
            get
            {
                // Follows CurrentCarryModel, so a choice made through SetCarryModel is what this
                // property reports.
                return CurrentCarryModel;
            }
        }

        #endregion
        #region IHasRouteRadius members

        public virtual float CarryRouteToObjectRadius
        {
            get
            {
                return 0.7f;
            }
        }

        #endregion
    }
}

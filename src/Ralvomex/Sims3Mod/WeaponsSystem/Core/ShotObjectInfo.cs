/*
 * Records one object struck by a shot: the object, its distance, precision, damage, starting hit
 * points and remaining energy. The constructor derives hit points from the object's kind through a
 * chain of type checks, and energy starts equal to those hit points; after that the Energy setter
 * clamps it at zero. CompareTo orders instances by Distance alone, so sorting a list puts the
 * nearest object first. Name falls back through several name sources so that most objects get some
 * label.
 */
using System;
using System.Collections.Generic;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Autonomy;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.Objects.TombObjects;
using Sims3.Gameplay.Skills;
using Sims3.Gameplay.Objects.Vehicles;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Core
{
    public class ShotObjectInfo : IComparable<ShotObjectInfo>
    {
        public GameObject ShotObject = null;

        public double Distance = 0.0;

        public double Precision = 0.0;

        public double Damage = 0.0;

        public double HitPoints = 0.0;

        /// <summary>
        /// Backing field for Energy; the constructor writes it directly, past the clamp, which
        /// makes no difference because CalculateObjectHitPoints never returns a negative value.
        /// </summary>
        private double energy;

        #region Properties

        public virtual string Name
        {
            get
            {
                // Stays empty when ShotObject is null.
                string name = "";
                if (ShotObject != null)
                {
                    // Fallback order: localized name, catalog name, name component, instance name,
                    // then type name; the first non-empty one wins.
                    name = ShotObject.GetLocalizedName();
                    name = String.IsNullOrEmpty(name) ? ShotObject.CatalogName : name;
                    if (ShotObject.NameComponent != null)
                    {
                        name = String.IsNullOrEmpty(name) ? ShotObject.NameComponent.Name : name;
                    }
                    name = String.IsNullOrEmpty(name) ? ShotObject.ObjectInstanceName : name;
                    name = String.IsNullOrEmpty(name) ? ShotObject.GetType().Name : name;
                }
                return name;
            }
        }

        public virtual double Energy
        {
            get
            {
                return energy;
            }
            set
            {
                // Zero and negative values are stored as 0.0, e.g. setting -15 stores 0;
                // ShotSimInfo.IsKilled relies on this floor.
                energy = (value > 0.0) ? value : 0.0;
            }
        }

        #endregion

        #region Constructors

        public ShotObjectInfo(GameObject obj)
        {
            ShotObject = obj;
            HitPoints = CalculateObjectHitPoints(obj);
            energy = HitPoints;
        }

        #endregion

        public int CompareTo(ShotObjectInfo obj)
        {
            // Compares only Distance, e.g. 3.5 against 10.0 gives a negative result; a null
            // argument throws, and equal distances compare as 0, so ties have no fixed order after
            // a sort.
            return Comparer<double>.Default.Compare(Distance, obj.Distance);
        }

        private static double CalculateObjectHitPoints(GameObject shotObject)
        {
            double objectHitPoints = 0.0;
            // Ghost Sims skip the hunger calculation and keep 0 hit points.
            if (shotObject is Sim)
            {
                Sim shotSim = shotObject as Sim;
                if (!shotSim.SimDescription.IsGhost)
                {
                    // Hit points are the hunger value's position within its min..max range, scaled
                    // to 100; e.g. min -100, max 100, value 0 gives 100 / 200 * 100 = 50.
                    double maxMotiveValue = shotSim.Motives.GetMax(CommodityKind.Hunger) - shotSim.Motives.GetMin(CommodityKind.Hunger);
                    double currentMotiveValue = shotSim.Motives.GetValue(CommodityKind.Hunger) - shotSim.Motives.GetMin(CommodityKind.Hunger);
                    objectHitPoints = (currentMotiveValue / maxMotiveValue) * 100.0;
                }
            }
            else if (shotObject is GiantBoulder)
            {
                objectHitPoints = 500.0;
            }
            else if (shotObject is IShoppingRegister)
            {
                objectHitPoints = 120.0;
            }
            else if (shotObject is Door && (shotObject as Door).GetDoorState(0u) == Door.tState.Open)
                //Open Doors
            {
                objectHitPoints = 80.0;
            }
            else if (shotObject is Windows)
            {
                objectHitPoints = 10.0;
            }
            else if (shotObject is IAmFlamingo || shotObject is IAmGnome)
            {
                objectHitPoints = 60.0;
            }
            else if (shotObject is Sims3.Gameplay.Objects.Miscellaneous.Candle || shotObject is Sims3.Gameplay.Objects.Miscellaneous.BubbleBath || shotObject is Sims3.Gameplay.Objects.Miscellaneous.RubberDucky || shotObject is Sims3.Gameplay.Objects.Toys.ToyBoxToy || shotObject is Sims3.Gameplay.Objects.Toys.PlayCatchObject)
            {
                objectHitPoints = 50.0;
            }
            else if (shotObject is Sims3.Gameplay.Objects.Insect.InsectJig || shotObject is Sims3.Gameplay.Objects.Insect.Insect || shotObject is IHazInsect)
            {
                objectHitPoints = 20.0;
            }
            else if (shotObject is IFireWorksBigBooms)
            {
                objectHitPoints = 30.0;
            }
            else if (shotObject.IsRepairable)
            {
                objectHitPoints = 80.0;
            }
            else if (shotObject.IsCleanable)
            {
                objectHitPoints = 100.0;
            }
            else if (shotObject is LightGameObject)
            {
                objectHitPoints = 100.0;
            }
            else if (shotObject is ISculpture)
            {
                objectHitPoints = 80.0;
            }
            else if (shotObject is Vehicle)
            {
                objectHitPoints = 150.0;
            }
            else if (InventingSkill.IsDetonateable(shotObject) == IsDetonatableResult.SuccessNoAgreementRequired)
            {
                objectHitPoints = 80.0;
            }
            // An object that matches no branch returns 0, so its energy starts at 0.
            return objectHitPoints;
        }
    }
}

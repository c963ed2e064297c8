/*
 * Resolves one shot of a scope weapon against what is on screen. ProcessShotObjects keeps the
 * visible objects whose screen centroid lies in a box around the aim point, sized by spread and
 * coverage, with sims also limited by range. It sorts them and walks them in order, hitting each
 * with weapon damage scaled by precision and distance; depleted targets are killed, detonated,
 * broken or changed, and lighter hits faint sims or toggle objects. What each target absorbs is
 * taken from the damage passed on. Hit sims go to a MoodManager for moodlets.
 */
namespace Ralvomex.Sims3Mod.WeaponsSystem.Core {
  using Ralvomex.Sims3Mod.WeaponsSystem.EAOverride;
  using Ralvomex.Sims3Mod.WeaponsSystem.Interactions;
  using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
  using Ralvomex.Sims3Mod.WeaponsSystem.Utilities;
  using Sims3.Gameplay.Abstracts;
  using Sims3.Gameplay.Actors;
  using Sims3.Gameplay.Autonomy;
  using Sims3.Gameplay.Interactions;
  using Sims3.Gameplay.Interfaces;
  using Sims3.Gameplay.Objects;
  using Sims3.Gameplay.Objects.Electronics;
  using Sims3.Gameplay.Objects.Miscellaneous;
  using Sims3.Gameplay.Objects.TombObjects;
  using Sims3.Gameplay.Skills;
  using Sims3.Gameplay.Utilities;
  using Sims3.SimIFace;
  using Sims3.UI;
  using static Sims3.UI.StyledNotification;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;

  public static class ShotManager {

    /// <summary>
    /// Exceptions are caught and reported, and the targets affected up to that point are returned;
    /// the list is empty when the grab is null or has no visible objects.
    /// </summary>
    public static List<ShotObjectInfo> ProcessShotObjects(ScreenGrab grab, Sim shooter, AbstractScopeWeapon weapon) {
      List<ShotObjectInfo> processed = new List<ShotObjectInfo>();
      try {
      

        List<ShotObjectInfo> objsInShootingArea = new List<ShotObjectInfo>();
        StringBuilder sb = new StringBuilder();

        if (grab != null && grab.VisibleObjects != null) {

          double halfScreenWidth = UIManager.ScreenArea.Width / 2f;
          // The aim point sits at 95% of half the screen height, not the true middle.
          double halfScreenHeight = UIManager.ScreenArea.Height / 2f * 0.95;
          Vector2 center = new Vector2((float)halfScreenWidth, (float)halfScreenHeight);

          // Box half-extents per unit of coverage, uneven on each axis and scaled linearly by
          // Spread. On a 1920x1080 screen with Spread 1: left 960*0.38 = 364.8, right 960*0.47 =
          // 451.2; with halfScreenHeight 513 the larger-y side gets 949.05 and the smaller-y side
          // 615.6.
          double coverageWidthLeft = halfScreenWidth * 0.38 * weapon.WeaponSettings.Spread;
          double coverageWidthRight = halfScreenWidth * 0.47 * weapon.WeaponSettings.Spread;
          double coverageHeightTop = halfScreenHeight * 1.85 * weapon.WeaponSettings.Spread;
          double coverageHeightBottom = halfScreenHeight * 1.2 * weapon.WeaponSettings.Spread;

          sb.Append("Captured ").Append(grab.VisibleObjects.Count).Append(" Objects:\n");
          foreach (ScreenGrabEntity entity in grab.VisibleObjects) {
            GameObject gameObj = entity.GetObject();
            if (gameObj != null) {
              bool add = false;

              // The box grows with on-screen coverage, so larger or nearer objects are easier to
              // hit.
              double coverageRight = halfScreenWidth + (entity.mCoverage * coverageWidthRight);
              // With the numbers above and coverage 0.1: right edge 960 + 45.12 = 1005.12, left
              // edge 960 - 36.48 = 923.52.
              double coverageLeft = halfScreenWidth - (entity.mCoverage * coverageWidthLeft);
              double coverageTop = halfScreenHeight + (entity.mCoverage * coverageHeightTop);
              double coverageBottom = halfScreenHeight - (entity.mCoverage * coverageHeightBottom);
              // The box edge on the centroid's side of the aim point, per axis; a centroid at x
              // 980 uses 1005.12. GetPrecision measures against it.
              Vector2 closest = new Vector2((float)(entity.mCentroid.x > halfScreenWidth ? coverageRight : coverageLeft), (float)(entity.mCentroid.y > halfScreenHeight ? coverageTop : coverageBottom));

              ShotObjectInfo soi;
              if (gameObj is Sim) {
                soi = new ShotSimInfo(gameObj as Sim);
                // Only sims are limited by MaximumRange, measured from the shooter.
                if (entity.mCentroid.x > coverageLeft && entity.mCentroid.x < coverageRight && entity.mCentroid.y > coverageBottom && entity.mCentroid.y < coverageTop && CalculateDistance(gameObj.Position, shooter.Position) <= weapon.WeaponSettings.MaximumRange) {
				  add = true;
                  objsInShootingArea.Add(soi);
                }
              } else {
                soi = new ShotObjectInfo(gameObj);
                if (entity.mCentroid.x > coverageLeft && entity.mCentroid.x < coverageRight && entity.mCentroid.y > coverageBottom && entity.mCentroid.y < coverageTop) {
				  add = true;
                  objsInShootingArea.Add(soi);
                }
              }
			  // Distance and precision are set for every visible object, inside the box or not;
			  // objects outside only show up in the debug list.
			  soi.Distance = CalculateDistance(gameObj.Position, shooter.Position);
			  soi.Precision = GetPrecision(entity.mCentroid, center, closest); 
			  if (weapon.isInDebugMode) {
				  if (add) { sb.Append("*"); }
				  sb.Append(soi.Name);
				  sb.Append("\n  ScreenPos/Cov: ").Append(entity.mCentroid.x.ToString("0.##") + "x" + entity.mCentroid.y.ToString("0.##"));
				  sb.Append(" / ").Append(entity.mCoverage.ToString(".###"));
				  sb.Append("\n");
			  }
            }
          }
        }

        // Sorting uses ShotObjectInfo's own comparison, which fixes the order in which damage is
        // passed along.
        objsInShootingArea.Sort();

        double damage = weapon.WeaponDamage;
        // One MoodManager per shot collects the sims hit so moodlets are applied once, at the end.
        MoodManager moodManager = new MoodManager(shooter, weapon);
        sb.Append("\n");
        sb.Append(objsInShootingArea.Count).Append(" objects on line of Fire:\n");
        foreach (ShotObjectInfo soi in objsInShootingArea) {
          ShotSimInfo simInfo = soi as ShotSimInfo;
          bool unaffected = true;
          // Once the carried damage is 1 or less, remaining targets are not hit and are left out
          // of the result.
          if (damage > 1) {
            // Falloff is 0.4 times the squared share of maximum range: damage 100, precision 0.8,
            // at half range gives 100*0.8*(1-0.1) = 72; at full range the factor is 0.6. Objects
            // are not range-limited, so beyond about 1.58 times the range the factor goes negative
            // and the clamp gives zero.
            soi.Damage = damage * soi.Precision * (1 - (0.4 * Math.Pow((soi.Distance / weapon.WeaponSettings.MaximumRange), 2)));
            if (soi.Damage < 0) {
              soi.Damage = 0;
            }
            unaffected = false;
            soi.Energy -= soi.Damage;
            // Energy at or below zero takes the destructive branch; otherwise the milder effects
            // further down apply.
            if (soi.Energy <= 0) {
              if (simInfo != null) {
                Sim sim = simInfo.ShotSim;
                if (CanWeaponShootSim(sim, weapon)) {
                  // A value at or below zero puts the sim's energy motive at its minimum before
                  // the kill, and the sim counts as a victim only if Kill returns true.
                  SetSimEnergy(sim, (float)soi.Energy);
                  if (KillSim.Kill(sim, weapon)) {
                    moodManager.AddVictim(simInfo);
                  }
                }
              } else if ((weapon.CurrentAmmoType == AmmoType.Explosive || weapon.CurrentAmmoType == AmmoType.Incendiary || soi.Damage > soi.HitPoints * 3) && GameUtils.IsInstalled(ProductVersion.EP3) && InventingSkill.IsDetonateable(soi.ShotObject) == IsDetonatableResult.CanBeDetonated) {
                var dohp = new DetonateObjectHelper.DetonateObjectHelperParams();
                dohp.AllowChainReactions = true;
                dohp.CatchFireOnly = weapon.CurrentAmmoType == AmmoType.Incendiary;
                dohp.Detonator = null;
                dohp.InteractionsToRestore = null;
                dohp.RecursionLevel = 0;
                dohp.SimWhoDetonated = shooter;
                dohp.SmashedByFrankenSim = false;
                var doh = new DetonateObjectHelper(soi.ShotObject, dohp);
                // Explosive ammo or overwhelming damage detonates; otherwise the ammo is
                // incendiary and the object only catches fire, matching CatchFireOnly.
                if (weapon.CurrentAmmoType == AmmoType.Explosive || soi.Damage > soi.HitPoints * 3) {
                  doh.Detonate();
                } else {
                  doh.CatchFire();
                }
              } else if (soi.ShotObject.IsRepairable && soi.ShotObject.Repairable != null && !soi.ShotObject.Repairable.Broken) {
                TV tv = soi.ShotObject as TV;
                if (tv != null && !tv.TurnedOn) { // It happens...
                  tv.TurnTvOn(null, null);
                }
                soi.ShotObject.Repairable.BreakObject();
                Stereo stereo = soi.ShotObject as Stereo;
                if (stereo != null && !stereo.TurnedOn) { // It happens...
                  stereo.StartBrokenFXImmediate();
                }
              }else if (soi.ShotObject.IsCleanable && soi.ShotObject.Cleanable!=null &&soi.ShotObject.Cleanable.VisualDirtyState < DirtyState.Dirty && (soi.ShotObject.Upgradable==null||!soi.ShotObject.Upgradable.SelfCleaning) && soi.ShotObject.SculptureComponent==null) {
                soi.ShotObject.Cleanable.ForceDirty();
              } else if (soi.ShotObject is IFireWorksBigBooms) {
                IFireWorksBigBooms fwbb = soi.ShotObject as IFireWorksBigBooms;
                if (fwbb.IsIdle()) {
                  fwbb.LaunchWithoutSim(true);
                }
              } else if (soi.ShotObject is Candle) {
                Candle candle = soi.ShotObject as Candle;
                // A dimmer above zero is read as a lit candle, so the shot toggles it.
                if (Sims3.SimIFace.World.LightGetDimmer(candle.Proxy.ObjectId) > 0f) {
                  candle.ExtinguishCandle();
                } else {
                  candle.LightCandle();
                }
              } else if (soi.ShotObject is GiantBoulder) {
                GiantBoulder gb = soi.ShotObject as GiantBoulder;
                gb.PlaySmashedEffect();
                gb.SetHiddenFlags(HiddenFlags.All);
                gb.Destroy();
              } else if (soi.ShotObject is IUrnstone) {
                IUrnstone urnstone = soi.ShotObject as IUrnstone;
                urnstone.GhostSpawn(false, urnstone.Position, urnstone.LotCurrent, false);
              } else if (soi.ShotObject is LightGameObject) {
                LightGameObject lgo = soi.ShotObject as LightGameObject;
                if (lgo.IsLightOn()) {
                  lgo.SwitchLight(false, false);
                }
                lgo.Charred = true;
              } else if (soi.ShotObject is Sims3.Gameplay.Objects.Insect.InsectJig) {
                (soi.ShotObject as Sims3.Gameplay.Objects.Insect.InsectJig).StopVfx();
              } else if (soi.ShotObject is ISculpture) {
                soi.ShotObject.Charred = true;
              } else if (soi.ShotObject is Sims3.Gameplay.Objects.Insect.Insect || soi.ShotObject is IHazInsect || soi.ShotObject is BubbleBath || soi.ShotObject is RubberDucky || soi.ShotObject is Sims3.Gameplay.Objects.Toys.ToyBoxToy || soi.ShotObject is Sims3.Gameplay.Objects.Toys.PlayCatchObject) {
                soi.ShotObject.Destroy();
              } else {
                // Any other object is left unchanged and is not returned.
                unaffected = true;
              }
            } else {
              if (simInfo != null) {
                Sim sim = simInfo.ShotSim;
                if (CanWeaponShootSim(sim, weapon)) {
                  // A surviving sim faints at Maximum priority when under 25 energy or hit by a
                  // knock-out weapon; its energy motive is first set from the remaining energy as
                  // a percentage.
                  if (simInfo.Energy < 25 || weapon.IsKnockOutWeapon) {
                    SetSimEnergy(sim, (float)simInfo.Energy);
                    InteractionPriority priority = new InteractionPriority(InteractionPriorityLevel.Maximum);
                    InteractionInstance interactionInstance = Faint.Singleton.CreateInstance(sim, sim, priority, false, false);
                    sim.InteractionQueue.Add(interactionInstance);
                    if (weapon.IsKnockOutWeapon) {
                      // For a knock-out weapon the damage carried on to later targets restarts
                      // from zero at this sim.
                      damage = 0;
                    }
                  }
                  // Every shootable sim hit without being depleted is recorded as a victim,
                  // whether it fainted or not.
                  moodManager.AddVictim(simInfo);
                }
              } else if (soi.ShotObject.IsCleanable && soi.ShotObject.Cleanable!=null && soi.ShotObject.Cleanable.VisualDirtyState < DirtyState.SemiDirty) {
                soi.ShotObject.Cleanable.ForceSemiDirty();
              } else if (soi.ShotObject is TV) {
                TV tv = soi.ShotObject as TV;
                if (tv.TurnedOn) {
                  tv.TurnOff();
                } else {
                  tv.TurnTvOn(null, null);
                }
              } else if (soi.ShotObject is Stereo) {
                Stereo stereo = soi.ShotObject as Stereo;
                if (stereo.TurnedOn) {
                  stereo.TurnOff();
                }
              } else if (soi.ShotObject is Urnstone) {
                (soi.ShotObject as Urnstone).FogEffectStart();
              } else if (soi.ShotObject is LightGameObject) {
                (soi.ShotObject as LightGameObject).SwitchLight(!(soi.ShotObject as LightGameObject).IsLightOn(), false);
              } else {
                unaffected = true;
              }
            }

            // Only targets that some branch changed are returned; the debug list shows all of them
            // and stars the affected ones.
            if (!unaffected) {
              processed.Add(soi);
            }
          }
          if (weapon.isInDebugMode) {
            if (!unaffected) { sb.Append("*"); }
            sb.Append(soi.Name);
            sb.Append("\n  Distance: ").Append(soi.Distance.ToString("0.#"));
            sb.Append("\n  Precision: ").Append(soi.Precision.ToString("0.###"));
            sb.Append("\n  Damage: ").Append(soi.Damage.ToString("0.#")).Append("/").Append(damage.ToString("0.#"));
            sb.Append("\n  Energy: ").Append(soi.Energy.ToString("0.#")).Append("/").Append(soi.HitPoints.ToString("0.#"));
            sb.Append("\n");
          }
          // What carries on is the damage minus what this target absorbed. Because Energy stops
          // at zero, a weak target passes most of the shot through.
          damage -= (soi.HitPoints - soi.Energy);
        }
        if (moodManager.Victims.Count > 0) {
          moodManager.SetMoodlets();
        }
        if (weapon.isInDebugMode) {
          // The debug report goes out as a notification through the shooter, tied to the weapon's
          // object id.
          shooter.ShowTNSIfSelectable(sb.ToString(), NotificationStyle.kDebugAlert, weapon.ObjectId);
        }
      } catch (Exception ex) {
        ExceptionHandler.ShowErrorMessage("ProcessShotObjects", ex);
      }

      return processed;
    }

    /// <summary>
    /// Absolute difference of two coordinates, written as the root of a square.
    /// </summary>
    public static double CalculateDistance(float pos1, float pos2) {
      return Math.Sqrt(Math.Pow(pos1 - pos2, 2));
    }
    public static double CalculateDistance(Vector2 pos1, Vector2 pos2) {
      return Math.Sqrt(Math.Pow(pos1.x - pos2.x, 2) + Math.Pow(pos1.y - pos2.y, 2));
    }
    /// <summary>
    /// Straight-line distance in three dimensions, used for the range limit and the damage falloff.
    /// </summary>
    public static double CalculateDistance(Vector3 pos1, Vector3 pos2) {
      return Math.Sqrt(Math.Pow(pos1.x - pos2.x, 2) + Math.Pow(pos1.y - pos2.y, 2) + Math.Pow(pos1.z - pos2.z, 2));
    }

    /// <summary>
    /// Each axis ratio is 0 at the aim point and 1 at the box edge. The worse axis weighs 0.9 and
    /// the better 0.1: ratios 0.5 and 0.2 give 1 - (0.02 + 0.45) = 0.53. A target at the edge on
    /// one axis scores at most 0.1.
    /// </summary>
    private static double GetPrecision(Vector2 targetPos, Vector2 center, Vector2 closestCorner) {
      double xDist = CalculateDistance(center.x, targetPos.x) / CalculateDistance(center.x, closestCorner.x);
      double yDist = CalculateDistance(center.y, targetPos.y) / CalculateDistance(center.y, closestCorner.y);
      return 1f - (Math.Min(xDist, yDist) * 0.1 + Math.Max(xDist, yDist) * 0.9);
    }
    /// <summary>
    /// Reads value as a percentage of the motive's range above its minimum: with a range of -100 to
    /// 100, value 20 gives -100 + 200*0.2 = -60. Zero or below sets the minimum.
    /// </summary>
    internal static void SetSimEnergy(Sim sim, float value) {
      float energy = sim.Motives.GetMin(CommodityKind.Energy);
      if (value > 0f) {
        float energyRange = sim.Motives.GetMax(CommodityKind.Energy) - sim.Motives.GetMin(CommodityKind.Energy);
        energy += energyRange * (value / 100f);
      }
      sim.Motives.SetValue(CommodityKind.Energy, energy);
    }
    /// <summary>
    /// Ordinary sims can always be hit. A vampire needs arrow ammo, a tomb mummy an incendiary or
    /// laser weapon, and a simbot an electric weapon; matching any one of these exemptions makes
    /// the sim shootable.
    /// </summary>
    private static bool CanWeaponShootSim(Sim sim, AbstractScopeWeapon weapon) {
      if (sim.SimDescription.IsVampire || sim.SimDescription.IsTombMummy || sim.IsSimBot) {
        if (!(sim.SimDescription.IsVampire && weapon.CurrentAmmoType == AmmoType.Arrow)) {
          if (!(sim.SimDescription.IsTombMummy && (weapon.CurrentWeaponType == WeaponType.Incendiary || weapon.CurrentWeaponType == WeaponType.Laser))) {
            if (!(sim.IsSimBot && weapon.CurrentWeaponType == WeaponType.Electric)) {
              return false;
            }
          }
        }
      }
      return true;
    }
  }
}

/*
 * Adds faction perk description components to a server character from game config. The character's
 * faction is looked up, then that faction's ability. The ability's behaviour values for the
 * character's level and perk levels are read, and each behaviour name, matched case-insensitively,
 * selects an Attach helper. Each helper reads its own attributes for the same level and perk
 * levels and adds one component, or two for mobility. When a required attribute is missing or near
 * zero, the helper logs an error and adds nothing for that perk. Support has no required
 * attributes: missing values become 0.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Config;
using static Talvitec.Jas.Meta.Model.MetaPredefinedAttributes;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
  {
  public static class FactionAbilityUtils
    {
    private static readonly ILog Log = LogManager.CreateLog(typeof(FactionAbilityUtils));

    /// <summary>
    /// Returns without effect for non-character entities, characters whose config has no faction,
    /// and factions with no configured faction ability.
    /// </summary>
    public static void AttachFactionAbility(this ServerEntity character, JasGameConfig gameConfig)
      {
      if (!character.hasCharacter)
        {
        return;
        }

      var character_level = character.character;
      var characterId = character_level.id;

      if (!gameConfig.Characters[characterId].Faction.TryGet(out var faction))
        {
        return;
        }
      if (!gameConfig.FactionAbilities.TryGetValue(faction, out var factionAbility))
        {
        return;
        }

      var keys = MetaPredefinedAttributes.FactionAbility;

      // Several behaviour values may be returned, so one character can receive more than one perk
      // component in a single call.
      var behavioursWithOffset = factionAbility.GetActualValues(character_level.level, character_level.perksLevels, keys.Behaviour);

      foreach (var behaviourWithOffset in behavioursWithOffset)
        {
        // Lowercasing lets "Repair" and "REPAIR" both match; an unknown name is logged, and the
        // remaining behaviours are still processed.
        switch (behaviourWithOffset.AsString().ToLower())
          {
          case "repair":
            AttachRepairPerk(character, character_level, factionAbility);
            break;

          case "evacuation":
            AttachEvacuationPerk(character, character_level, factionAbility);
            break;

          case "mobility":
            AttachMobilityPerk(character, character_level, factionAbility);
            break;

          case "annihilation":
            AttachAnnihilationPerk(character, character_level, factionAbility);
            break;

          case "support":
            AttachSupportPerk(character, character_level, factionAbility);
            break;

          default:
            Log.Error("Unknown faction ability behaviour (" +
                      "character_id=" + characterId.Value + "," +
                      $"character_level={character_level.level}," +
                      "behaviour=" + behaviourWithOffset.AsString() + ")");
            break;
          }
        }
      }

    /// <summary>
    /// Both values are optional and zero is accepted, so the support component is always added,
    /// e.g. with only Regen set to 5 it gets a stack bonus of 0 and self regen of 5.
    /// </summary>
    private static void AttachSupportPerk(ServerEntity character, CharacterComponent characterInfo, FactionAbilityDescription factionAbility)
      {
      Maybe<float> stackHpRegenPerSecBonus = factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.RegenOnStack)
          .Map(x =>
            (float) x.AsDouble()
          );

      Maybe<float> selfHpRegenPerSec = factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.Regen)
          .Map(x =>
            (float) x.AsDouble()
          );

      if (!stackHpRegenPerSecBonus.TryGet(out float supportStackHpRegenPerSecBonus))
        {
        supportStackHpRegenPerSecBonus = 0.0f;
        }

      if (!selfHpRegenPerSec.TryGet(out float supportSelfHpRegenPerSec))
        {
        supportSelfHpRegenPerSec = 0.0f;
        }

      character.AddSupportPerkDescription(supportStackHpRegenPerSecBonus, supportSelfHpRegenPerSec);
      }

    /// <summary>
    /// All three attributes are required. Damage and threshold modifiers must not be near zero, but
    /// the additional count is checked only for presence, so 0 is allowed. Checks run in order and
    /// the first failure returns before anything is added.
    /// </summary>
    private static void AttachAnnihilationPerk(ServerEntity character, CharacterComponent characterInfo, FactionAbilityDescription factionAbility)
      {
      Maybe<float> stackDamageMod = factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.StackDamageMod)
          .Map(x =>
            (float) x.AsDouble()
          );
      Maybe<float> stackActivationThresholdMod = factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.StackActivationThresholdMod)
          .Map(x =>
            (float) x.AsDouble()
          );
      Maybe<int> stackAdditionalCount = factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.StackAdditionalCount)
          .Map(x => x.AsInt());

      if (!stackDamageMod.TryGet(out var annihilationStackDamageMod) || annihilationStackDamageMod.AlmostZero())
        {
        Log.Error($"{FactionAbility.StackDamageMod} attribute not configured or zero (" +
                  "character_id=" + characterInfo.id.Value + "," +
                  $"character_level={characterInfo.level})");
        return;
        }
      if (!stackActivationThresholdMod.TryGet(out var annihilationStackActivationThresholdMod) || annihilationStackActivationThresholdMod.AlmostZero())
        {
        Log.Error($"{FactionAbility.StackActivationThresholdMod} attribute not configured or zero (" +
                  "character_id=" + characterInfo.id.Value + "," +
                  $"character_level={characterInfo.level})");
        return;
        }
      if (!stackAdditionalCount.TryGet(out var annihilationStackAdditionalCount))
        {
        Log.Error($"{FactionAbility.StackAdditionalCount} attribute not configured (" +
                  "character_id=" + characterInfo.id.Value + "," +
                  $"character_level={characterInfo.level})");
        return;
        }
      character.AddAnnihilationPerkDescription(annihilationStackDamageMod, annihilationStackActivationThresholdMod, annihilationStackAdditionalCount);
      }

    /// <summary>
    /// Regen and duration must both be present and not near zero; otherwise nothing is added.
    /// </summary>
    private static void AttachRepairPerk(ServerEntity character, CharacterComponent characterInfo, FactionAbilityDescription factionAbility)
      {
      Maybe<float> hpRegenPerSec = factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.Regen)
          .Map(a =>
            (float) a.AsDouble()
          );
      Maybe<float> duration = factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.Duration)
          .Map(a =>
            (float) a.AsDouble()
          );

      if (!hpRegenPerSec.TryGet(out float repairRegen) || repairRegen.AlmostZero())
        {
        Log.Error($"{FactionAbility.Regen} attribute not configured or zero (" +
                  "character_id=" + characterInfo.id.Value + "," +
                  $"character_level={characterInfo.level})");
        return;
        }
      if (!duration.TryGet(out var repairDuration) || repairDuration.AlmostZero())
        {
        Log.Error($"{FactionAbility.Duration} attribute not configured or zero (" +
                  "character_id=" + characterInfo.id.Value + "," +
                  $"character_level={characterInfo.level})");
        return;
        }
      character.AddRepairPerkDescription(repairRegen, repairDuration);
      }

    /// <summary>
    /// Mobility first runs the evacuation step, which adds the mobility description. If the
    /// ReactivationBarrier attribute is missing or near zero afterwards, the character keeps that
    /// description but gets no shield trigger component.
    /// </summary>
    private static void AttachMobilityPerk(ServerEntity character, CharacterComponent characterInfo, FactionAbilityDescription factionAbility)
      {
      if (!AttachEvacuationPerk(character, characterInfo, factionAbility))
        {
        return;
        }

      Maybe<float> reactivationBarrier = factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.ReactivationBarrier)
          .Map(a =>
            (float) a.AsDouble()
          );

      if (!reactivationBarrier.TryGet(out float mobilitySpeed) || mobilitySpeed.AlmostZero())
        {
        Log.Error($"{FactionAbility.ReactivationBarrier} attribute not configured or zero (" +
                  "character_id=" + characterInfo.id.Value + "," +
                  $"character_level={characterInfo.level})");
        return;
        }
      // The ReactivationBarrier value, held in the variable named mobilitySpeed, becomes the
      // parameter of the self energy shield trigger description.
      character.AddSelfEnergyShieldFactionPerkTriggerDescription(mobilitySpeed);
      }

    /// <summary>Returns true if Evacuation perk was attached, false otherwise.</summary>
    private static bool AttachEvacuationPerk(ServerEntity character, CharacterComponent characterInfo, FactionAbilityDescription factionAbility)
      {
      Maybe<float> evacuationSpeed = factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.Speed)
          .Map(a =>
            (float) a.AsDouble()
          );
      Maybe<float> duration =
          factionAbility.GetActualValue(characterInfo.level, characterInfo.perksLevels, FactionAbility.Duration)
              .Map(a =>
                (float) a.AsDouble()
              );

      if (!evacuationSpeed.TryGet(out float speed) || speed.AlmostZero())
        {
        Log.Error($"{FactionAbility.Speed} attribute not configured or zero (" +
                  "character_id=" + characterInfo.id.Value + "," +
                  $"character_level={characterInfo.level})");
        return false;
        }
      if (!duration.TryGet(out var evacuationDuration) || evacuationDuration.AlmostZero())
        {
        Log.Error($"{FactionAbility.Duration} attribute not configured or zero (" +
                  "character_id=" + characterInfo.id.Value + "," +
                  $"character_level={characterInfo.level})");
        return false;
        }
      character.AddMobilityPerkDescription(speed, evacuationDuration);
      return true;
      }
    }
  }

/*
 * Builds a server character for an actor together with its starting equipment. SpawnNewCharacter
 * checks the config and removes the actor's previous character. It creates the new one with hit
 * points, position, direction and an optional AI brain, then points the actor's SpawnedCharacter
 * at it. Weapons are not built here but requested through WeaponSpawnRequest: first one per
 * ability slot in the character config, then those listed on the drop team member, if one is
 * given. A missing config or missing hit points come back as a Left message.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server
{
    public static class ServerSpawnUtils
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(ServerSpawnUtils));
        
        /// <summary>
        /// Returns Left with a message when the blueprint is absent from config or lacks a hit
        /// points attribute, otherwise Right with the new character. The old character has already
        /// been passed to KillViaSystem before the hit points check. A Left from that check
        /// therefore leaves the actor without a replacement.
        /// </summary>
        public static Either<string, SrvCharacter> SpawnNewCharacter(
            JasGameConfig gameConfig,
            SrvActor actor,
            BlueprintId characterBlueprintId,
            int characterLevel,
            IReadOnlyDictionary<int, int> characterPerksLevels,
            IEntityIdentityFactory identityFactory,
            ISpawnPointResolver spawnPointResolver,
            Maybe<ServerEntity> dropTeamMemberEntityOpt,
            Either<int, ResolvedSpawnPoint> spawnPoint,
            Maybe<CcgActorId> aiBrainIdOpt)
        {
            if (!gameConfig.Characters.TryGetValue(characterBlueprintId, out var characterDescription)) {
                return Either<string, SrvCharacter>.Left(
                    $"Can't spawn character because it config not found (character_blueprint_id={characterBlueprintId.Value})");
            }
            
            // Чистим зомбиков
            if (actor.Entity.hasSpawnedCharacter) {
                var oldCharacter = actor.GetSpawnedCharacter();
                KillUtils.KillViaSystem(oldCharacter.Entity);
            }
            
            // Resolved for the given level and perk levels; an absent attribute yields an empty
            // value, which leads to the Left below.
            var hitPoints = characterDescription
                .GetActualValue(characterLevel, characterPerksLevels, MetaPredefinedAttributes.Character.HitPoints)
                .Map(value => value.AsInt());

            if (!hitPoints.TryGet(out var actualHitPoints)) {
                return Either<string, SrvCharacter>.Left(
                    $"Character hit points not specified (character_blueprint_id={characterBlueprintId.Value}," +
                    $"attribute_name={MetaPredefinedAttributes.Character.HitPoints})");
            }
            
            var character = actor.CreateCharacter(
                gameConfig,
                identityFactory,
                characterBlueprintId,
                characterLevel,
                characterPerksLevels,
                (uint) actualHitPoints);
            
            // При спавне новой жертвы ему добавляется spawn point, если указан, либо юзается стандартный
            if (!spawnPoint.TryGetRight(out var point)) {
                // Not Right here, so the value is taken as the Left spawn point number and handed
                // to the resolver together with the actor.
                spawnPoint.TryGetLeft(out var pointNumber);
                point = spawnPointResolver.GetSpawnPosition(actor, pointNumber);
            }

            if (aiBrainIdOpt.TryGet(out var aiBrainId))
                character.Entity.AddAiBrain(aiBrainId);
            
            character.Entity.AddPosition(point.Position);
            character.Entity.AddDirection(point.Direction);
            
            // Without a drop team member, the slot number defaults to 0.
            character.Entity.AddCharacterDropTeamSlotNumber(dropTeamMemberEntityOpt.Map(_=>_.dropTeamSlot.value).GetOrElse(0));

            // Replace rather than Add, since the actor may still carry the previous character's
            // id. ClientCharacterSpawnSystem reads this same component to find the character to
            // mirror.
            actor.Entity.ReplaceSpawnedCharacter(character.GetId());

            CreateCharacterWeaponsAndAbilities(
                actor.Contexts,
                gameConfig,
                identityFactory,
                character,
                characterLevel,
                characterPerksLevels,
                characterDescription,
                dropTeamMemberEntityOpt);
            
            return Either<string, SrvCharacter>.Right(character);
        }

        /// <summary>
        /// Ability-slot weapons are requested before the drop team's chosen weapons. Both go
        /// through WeaponSpawnRequest with the character id and a slot number.
        /// </summary>
        private static void CreateCharacterWeaponsAndAbilities(
            Contexts contexts,
            JasGameConfig gameConfig,
            IEntityIdentityFactory identityFactory,
            SrvCharacter character,
            int characterLevel,
            IReadOnlyDictionary<int, int> characterPerksLevels,
            CharacterDescription characterDescription,
            Maybe<ServerEntity> dropTeamMemberEntityOpt)
        {
            SpawnPredefinedAbilityWeapons(
                contexts,
                gameConfig,
                identityFactory,
                character,
                characterLevel,
                characterPerksLevels,
                characterDescription);
            
            SpawnPlayerSelectedWeapons(contexts, character, dropTeamMemberEntityOpt);
        }

        private static void SpawnPlayerSelectedWeapons(
            Contexts contexts,
            SrvCharacter character, 
            Maybe<ServerEntity> dropTeamMemberEntityOpt)
        {
            // Nothing more to request when no drop team member was supplied.
            if (!dropTeamMemberEntityOpt.TryGet(out var dropTeamUnit))
                return;

            var dropTeamComponent = dropTeamUnit.dropTeamMember;
            for (var i = 0; i < dropTeamComponent.weapons.Count; i++) {
                var weaponState = dropTeamComponent.weapons[i];
                // Each chosen weapon keeps its own level and perk levels rather than the
                // character's.
                WeaponSpawnRequest.RequestWeaponSpawn(
                    contexts,
                    character.GetId(),
                    weaponState.slot,
                    weaponState.id,
                    weaponState.level,
                    weaponState.perksLevels
                );
            }
        }

        private static void SpawnPredefinedAbilityWeapons(
            Contexts contexts,
            JasGameConfig gameConfig,
            IEntityIdentityFactory identityFactory,
            SrvCharacter character,
            int characterLevel,
            IReadOnlyDictionary<int, int> characterPerksLevels,
            CharacterDescription characterDescription)
        {
            // В перча кладем первый подходящий CharacterWeaponSlot (которые с AbilityTrigger).
            var weaponSlotCreated = false;
            // Every ability slot gets a weapon request at the character's level and perks. The
            // flag only limits the weapon-like ability to the first slot whose trigger is
            // WeaponLike; later WeaponLike slots still get their weapon.
            foreach (var slot in characterDescription.WeaponSlotsForAbilities) {
                var weaponId = slot.DefaultWeaponId;

                if (!weaponSlotCreated && slot.AbilityTrigger.TryGet(out var trigger) && trigger == AbilityTriggerKind.WeaponLike) {
                    CreateWeaponLikeAbility(
                        contexts,
                        gameConfig,
                        identityFactory,
                        character,
                        characterLevel,
                        characterPerksLevels,
                        characterDescription,
                        weaponId);
                    weaponSlotCreated = true;
                }

                WeaponSpawnRequest.RequestWeaponSpawn(
                    contexts, 
                    character.GetId(), 
                    slot.Number, 
                    weaponId, 
                    characterLevel, 
                    characterPerksLevels);
            }
        }

        /// <summary>
        /// Builds the character's ability, with a cooldown derived from the reload stats of the
        /// slot's default weapon. Each missing attribute is logged and replaced by a fallback: 30.0
        /// for iteration time, 1 round per iteration, and a clip of 1.
        /// </summary>
        private static void CreateWeaponLikeAbility(
            Contexts contexts, 
            JasGameConfig gameConfig, 
            IEntityIdentityFactory identityFactory,
            SrvCharacter character, 
            int characterLevel, 
            IReadOnlyDictionary<int, int> characterPerksLevels, 
            CharacterDescription characterDescription, 
            BlueprintId weaponId)
        {
            var description = gameConfig.Weapons[weaponId];
            var attr = MetaPredefinedAttributes.Weapon;

            var reloadIterationTime = description.GetActualValue(
                    characterLevel,
                    characterPerksLevels,
                    attr.ReloadIterationTime)
                .GetOrElse(() =>
                {
                    Log.Warn($"Attribute not found (weapon_id={weaponId.Value},weapon_attribute={attr.ReloadIterationTime.AsString()})");
                    return (BundleValue) 30.0;
                })
                .AsDouble();
            
            var reloadRoundsPerIteration = description.GetActualValue(
                    characterLevel,
                    characterPerksLevels,
                    attr.ReloadRoundsPerIteration)
                .GetOrElse(() =>
                {
                    Log.Warn($"Attribute not found (weapon_id={weaponId.Value},weapon_attribute={attr.ReloadRoundsPerIteration.AsString()})");
                    return (BundleValue) 1;
                })
                .AsInt();

            var clipSize = description.GetActualValue(
                    characterLevel,
                    characterPerksLevels,
                    attr.ClipSize)
                .GetOrElse(() =>
                {
                    Log.Warn($"Attribute not found (Attribute not found (weapon_id={weaponId.Value},weapon_attribute={attr.ClipSize.AsString()})");
                    return (BundleValue) 1;
                })
                .AsInt();
            
            // Integer division counts reload iterations per full clip, with a floor of 1. Clip 10
            // with 3 rounds per iteration gives 3, so 3 * reloadIterationTime; clip 2 with 5
            // rounds gives 0, raised to 1. A rounds value of 0 throws DivideByZeroException.
            var timeBetweenReloadIterations = System.Math.Max(clipSize / reloadRoundsPerIteration, 1) * reloadIterationTime;

            // The ability id is the character config's AbilityId, and the entity takes a fresh
            // identity from the shared factory.
            SrvAbilityCompanion.CreateCharacterAbility(
                contexts.server,
                character.Entity,
                identityFactory.Next(),
                new AbilityId(characterDescription.AbilityId.Value),
                1u,
                new SimpleCooldownDescription((float)timeBetweenReloadIterations),
                null);
        }
    }
}

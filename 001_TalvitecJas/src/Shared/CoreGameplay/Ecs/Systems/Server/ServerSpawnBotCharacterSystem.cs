/*
 * Each tick this tries to spawn one character for every server actor that has an Actor, an AI
 * brain and a bot character spawner, but has neither SpawnedCharacter nor
 * AiPreventAutoSpawnOnServer. An actor is skipped if it has no available mech, has no unblocked
 * drop team slot, or its drop team entity is on cooldown or cannot be found. Otherwise a random
 * unblocked member and a random spawn point number are chosen and passed to
 * ServerSpawnUtils.SpawnNewCharacter. On success, the new character gets an AI behaviour and an
 * optional health multiplier from the predefined drop team named on the actor's bot component. The
 * scratch lists are fields reused on every call, so a list returned by a helper stays valid only
 * until that helper runs again.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Entitas;

using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server
{
    /// <summary>
    /// Spawns units on server.
    /// </summary>
    public class ServerSpawnBotCharacterSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerSpawnBotCharacterSystem>();
        
        private readonly Contexts _contexts;
        private readonly JasGameConfig _gameConfig;
        private readonly IEntityIdentityFactory _identityFactory;
        private readonly ISpawnPointResolver _spawnPointResolver;
        
        /// <summary>
        /// The NoneOf clause keeps actors that have SpawnedCharacter or AiPreventAutoSpawnOnServer
        /// out of this group, so Execute never considers them.
        /// </summary>
        private readonly IGroup<ServerEntity> _actorsBotSpawners;
        private readonly IGroup<ServerEntity> _beacons;
        private readonly IGroup<ServerEntity> _dropTeams;
        
        /// <summary>
        /// Buffer handed to IterateOver in Execute, so no new list is allocated each tick.
        /// </summary>
        private readonly List<ServerEntity> _actorsBotSpawnersIter = new List<ServerEntity>();
        private readonly List<ServerEntity> _dropTeamMembers = new List<ServerEntity>();
        private readonly List<ServerEntity> _availableDropTeamMembers = new List<ServerEntity>();
        /// <summary>
        /// Candidate spawn point numbers for ResolveSpawnPoint. The list is cleared on each call
        /// and always starts with 0.
        /// </summary>
        private readonly List<uint> _availableSpawnPoints = new List<uint>();
        
        /// <summary>
        /// One Random instance serves three picks: the drop team member, the spawn point and the AI
        /// behaviour.
        /// </summary>
        private readonly Random _random = new Random();


        public ServerSpawnBotCharacterSystem(
            Contexts contexts, 
            JasGameConfig gameConfig, 
            IEntityIdentityFactory identityFactory,
            ISpawnPointResolver spawnPointResolver)
        {
            _contexts = contexts;
            _gameConfig = gameConfig;
            _identityFactory = identityFactory;
            _spawnPointResolver = spawnPointResolver;
            
            _actorsBotSpawners = contexts.server
                .GetGroup(ServerMatcher
                    .AllOf(
                        ServerMatcher.Actor, 
                        ServerMatcher.AiBrain,
                        ServerMatcher.BotCharacterSpawner)
                    .NoneOf(
                        ServerMatcher.SpawnedCharacter,
                        ServerMatcher.AiPreventAutoSpawnOnServer));
            _beacons = contexts.server.GetGroup(ServerMatcher.BeaconState);
            _dropTeams = contexts.server.GetGroup(ServerMatcher.DropTeam);
        }


        public void Execute()
        {
            if (_actorsBotSpawners.count == 0)
            {
                return;
            }
            
            // Nothing is spawned until both the meta and the client contexts hold at least one
            // entity.
            if (_contexts.meta.count == 0 || _contexts.client.count == 0)
            {
                return;
            }

            ServerContext serverContext = _contexts.server;

            foreach (ServerEntity actorBotSpawner in _actorsBotSpawners.IterateOver(_actorsBotSpawnersIter, true))
            {
                SpawnBot(serverContext, actorBotSpawner);
            }
        }


        private void SpawnBot(ServerContext context, ServerEntity actorBotSpawner)
        {
            SrvActor actor = actorBotSpawner.AsSrvActor(_contexts);
            
            // An actor with no mechs left is skipped quietly, every tick, for as long as it stays
            // in the group.
            if(actor.AvailableMechCount() == 0)
            {
                return;
            }

            List<ServerEntity> availableDropTeamMembers = GetAvailableDropTeamMembers(context, actor);
            
            if (availableDropTeamMembers.Count == 0)
            {
                return;
            }

            // A missing drop team entity also counts as being on cooldown. The actor is skipped
            // and an error is logged on each tick.
            if (IsDropTeamUnderCooldown(actor.GetActorId()))
            {
                return;
            }
            
            // Uniform pick among unblocked members: with 3 available, Next(3) returns an index
            // from 0 to 2.
            ServerEntity dropTeamMember = availableDropTeamMembers[_random.Next(availableDropTeamMembers.Count)];
            // The spawn point is passed as a Left point number, not as a resolved position. An
            // actor without a team is matched against beacons owned by Team.None.
            Either<int, ResolvedSpawnPoint> spawnPoint = Either<int, ResolvedSpawnPoint>.Left((int) ResolveSpawnPoint(actor.Entity.hasTeam ? actor.Entity.team.value : Team.None));
            DropTeamMemberComponent dropTeamMemberComponent = dropTeamMember.dropTeamMember;
            
            // The actor's own AI brain owner id goes in as the AI brain id, so the new character
            // is tied to that brain's owner.
            Either<string, SrvCharacter> characterSpawnResult = ServerSpawnUtils.SpawnNewCharacter(
                _gameConfig,
                actor,
                dropTeamMemberComponent.character.id,
                dropTeamMemberComponent.character.level,
                dropTeamMemberComponent.character.perksLevels,
                _identityFactory,
                _spawnPointResolver,
                Maybe.Some(dropTeamMember),
                spawnPoint,
                Maybe.Some(actor.Entity.aiBrain.ownerId));
            // On failure the error is logged and no bot modifications are applied.
            if (characterSpawnResult.TryGetLeft(out string characterSpawnError))
            {
                Log.Error(characterSpawnError);
                return;
            }
            ApplyBotModifications(characterSpawnResult, actor);
        }


        private void ApplyBotModifications(Either<string, SrvCharacter> characterSpawnResult, SrvActor actor)
        {
            // GetRight is reached only after SpawnBot has already returned on a Left result.
            SrvCharacter character = characterSpawnResult.GetRight();
            
            if (!actor.Entity.hasBot)
            {
                Log.Error("Actor without bot component.");
                return;
            }

            // The result is None when the bot component carries no drop team name. The predefined
            // drop team is looked up by that name in the game config.
            Maybe<PredefinedDropTeam> dropTeam = actor.Entity.bot.dropTeamName
                .Map(dropTeamName => _gameConfig.PredefinedDropTeams[dropTeamName]);
            
            ApplyBotBehaviour(actor.Entity.team.value, dropTeam, character);
            
            ApplyBotHealthModificator(dropTeam, character);
        }
        
        
        private void ApplyBotBehaviour(
            Team botTeam,
            Maybe<PredefinedDropTeam> dropTeam,
            SrvCharacter character)
        {
            Maybe<string> aiBehaviour = GetAiBehaviour(dropTeam);
            
            if (Log.IsDebugEnabled() && aiBehaviour.TryGet(out string value))
            {
                Log.Debug(
                    $"Bot behavior resolved ("+
                    $"actor_id={character.Entity.ownerId.Value}," +
                    $"actor_team={character.Entity.team.value}," +
                    $"entity_id={character.Entity.entityIdentity.value}," +
                    $"behaviour={value})"
                );
            }
            
            // The component is always added, even when the behaviour is None. It is replicated
            // publicly so that other parties see the assignment.
            character.Entity.AddAiAssignBehaviour(aiBehaviour);
            character.Entity.AddReplication<AiAssignBehaviourComponent>(ReplicationKind.Public);
        }


        private void ApplyBotHealthModificator(Maybe<PredefinedDropTeam> dropTeamOpt, SrvCharacter character)
        {
            // Without a drop team, or when the drop team has no BotHealthModifier, health stays as
            // spawned.
            if(!dropTeamOpt
                .FlatMap(dropTeam => dropTeam.BotHealthModifier)
                .TryGet(out float healthModificator))
            {
                return;
            }

            // Example: a max health of 1000 with modifier 1.5 gives 1500. A max health of 999 with
            // modifier 0.5 gives 499.5, which the cast truncates to 499.
            uint newMaxHealth = (uint)(character.Entity.maxHealth.value * healthModificator);
            
            character.Entity.ReplaceMaxHealth(newMaxHealth);
            // Current health is set to the new maximum, so the bot starts at full health.
            character.Entity.ReplaceHealth(newMaxHealth);
        }
        
        
        private Maybe<string> GetAiBehaviour(Maybe<PredefinedDropTeam> dropTeamOpt)
        {
            if (!dropTeamOpt.TryGet(out PredefinedDropTeam dropTeam))
            {
                return Maybe<string>.None;
            }

            IReadOnlyList<string> behaviours = dropTeam.BotBehaviours;
            // With 0 behaviours the result is None. With exactly 1 it is returned without using
            // the random generator. With more, one is chosen uniformly.
            switch (behaviours.Count)
            {
                case 0:
                    return Maybe<string>.None;
                case 1:
                    return Maybe<string>.Some(behaviours[0]);
            }
            
            return Maybe.Some(behaviours[_random.Next(behaviours.Count)]);
        }


        private uint ResolveSpawnPoint(Team botTeam)
        {
            _availableSpawnPoints.Clear();
            // Point 0 is always a candidate, so the list is never empty and Next never receives 0.
            _availableSpawnPoints.Add(0);
            
            foreach (ServerEntity beacon in _beacons)
            {
                // Beacons without an owner are never candidates.
                if (!beacon.beaconState.owner.TryGet(out Team beaconOwner))
                {
                    continue;
                }

                if (beaconOwner != botTeam)
                {
                    continue;
                }

                _availableSpawnPoints.Add(beacon.beacon.id);
            }

            // Example: if the team owns beacons with ids 4 and 7, the candidates are {0, 4, 7},
            // and each is chosen with probability 1/3.
            return _availableSpawnPoints[_random.Next(_availableSpawnPoints.Count)];
        }
        
        
        /// <summary>
        /// Gets all available drop team members.
        /// </summary>
        private List<ServerEntity> GetAvailableDropTeamMembers(ServerContext context, SrvActor actor)
        {
            // Both lists are cleared first, because they are fields that still hold the previous
            // actor's members.
            _dropTeamMembers.Clear();
            actor.GetDropTeamMembers(context, _dropTeamMembers);
            
            _availableDropTeamMembers.Clear();
            
            foreach (ServerEntity dropTeamMember in _dropTeamMembers)
            {
                // Blocked slots are excluded, so SpawnBot stops when every slot is blocked.
                if (dropTeamMember.isDropTeamSlotBlocked)
                {
                    continue;
                }
                
                _availableDropTeamMembers.Add(dropTeamMember);
            }
            
            // The returned list is the shared field, and it is overwritten on the next call.
            return _availableDropTeamMembers;
        }
        
        
        private bool IsDropTeamUnderCooldown(CcgActorId actorId)
        {
            ServerEntity actorDropTeam = GetActorDropTeam(actorId);
            if (actorDropTeam == null)
            {
                Log.Error($"Drop team not found (actor_id={actorId.Value})");
                return true;
            }
            return actorDropTeam.HasCooldown();
        }

        /// <summary>
        /// This is a linear scan of all drop teams. The first team whose owner id matches is
        /// returned, and null is returned when none matches.
        /// </summary>
        private ServerEntity GetActorDropTeam(CcgActorId actorId)
        {
            foreach (ServerEntity dropTeam in _dropTeams)
            {
                if (dropTeam.ownerId.Value == actorId)
                {
                    return dropTeam;
                }
            }
            
            return null;
        }
    }
}

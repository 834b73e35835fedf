/*
 * Decides, per team, whether one AI bot should hunt a human player of the other team, and does it
 * by setting the bot's assigned behaviour name. Any trigger re-evaluates Team.A and then Team.B
 * from the current group state. When no opposing player has mechs left, an existing hunter is
 * reset to the default controller. Otherwise, if the team has no hunter yet, a roll against a
 * team-size probability table promotes one bot, preferring the bot farthest from the player; the
 * table is loaded once from config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server
{
    public class ServerAssignPlayerHunterBehaviourSystem : ReactiveSystem<ServerEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerAssignPlayerHunterBehaviourSystem>();

        private const string PlayerHunterPredefinedBehavior = "AiPlayerHunter";
        private const string DefaultBotPredefinedBehavior = "AiDefaultController";

        /// <summary>
        /// Indexed by 5 minus the count of live characters in the bot team: 1 character reads 100,
        /// 5 characters read 6, and 6 or more give no chance at all.
        /// </summary>
        private static readonly int[] DefaultAssignHunterProbability = {6, 12, 25, 50, 100};

        private static readonly BundleKey CfgAssignHunterProbabilityKey =
            "bot_hunter_probability";

        private static readonly char[] CfgAssignHunterProbabilityDelimiters = {',', ';'};

        private readonly System.Random _random;

        private readonly Contexts _contexts;

        private readonly IGroup<ServerEntity> _playersActors;
        /// <summary>
        /// Hunters are searched for and chosen only from this group. Position is part of the match,
        /// so every candidate has a position for the distance ordering.
        /// </summary>
        private readonly IGroup<ServerEntity> _aiCharacters;
        private readonly IGroup<ServerEntity> _allLiveCharacters;

        /// <summary>
        /// Parsed once at construction. It is empty when the config value holds no numbers, and an
        /// empty table makes every roll fail.
        /// </summary>
        private readonly int[] _assignHunterProbability;

        private float _waitTime;
        private int _resolveIteration;

        public ServerAssignPlayerHunterBehaviourSystem(Contexts contexts, JasGameConfig config) : base(contexts.server)
        {
            _contexts = contexts;
            _random = new System.Random();

            _playersActors = contexts.server.GetGroup(ServerMatcher
                .AllOf(
                    ServerMatcher.Actor, ServerMatcher.Team)
                .NoneOf(
                    ServerMatcher.Bot));

            _aiCharacters = contexts.server.GetGroup(ServerMatcher
                .AllOf(
                    ServerMatcher.AiAssignBehaviour, ServerMatcher.Team, ServerMatcher.Position)
                .NoneOf(
                    ServerMatcher.Dead));

            _allLiveCharacters = contexts.server.GetGroup(ServerMatcher
                .AllOf(
                    ServerMatcher.Character, ServerMatcher.Team)
                .NoneOf(
                    ServerMatcher.Dead));

            _assignHunterProbability = GetAssignHunterProbabilities(config);
        }

        /// <summary>
        /// A character spawning, a death or a mech count change can each change whether a player is
        /// huntable or a hunter is alive, so any of them re-runs the whole resolution.
        /// </summary>
        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
            => context.CreateCollector(
                ServerMatcher.Character.Added(),
                ServerMatcher.Dead.Added(),
                ServerMatcher.MechCount.AddedOrRemoved());

        protected override bool Filter(ServerEntity entity) => true;

        protected override void Execute(List<ServerEntity> entities)
        {
            ResolvePlayerHunter(Team.A);
            ResolvePlayerHunter(Team.B);
        }

        private void ResolvePlayerHunter(Team team)
        {
            var isAnyPlayerInOppositeTeam = IsAnyPlayerInOppositeTeam(team, out var playerActor);
            var isHunterInTeamExist = IsPlayerHunterExist(team, out var botHunter);

            // With no opposing player that has mechs left, a hunter has no target, so the first
            // hunter found in this team falls back to the default controller.
            if (!isAnyPlayerInOppositeTeam)
            {
                if (isHunterInTeamExist)
                {
                    botHunter.aiAssignBehaviour.behaviour =
                        Maybe.Some(DefaultBotPredefinedBehavior);
                    
                    if (Log.IsDebugEnabled())
                    {
                        Log.Debug("Bot behavior resolved (" +
                            $"actor_id={botHunter.ownerId.Value}," +
                            $"actor_team={botHunter.team.value}," +
                            $"entity_id={botHunter.entityIdentity.value}," +
                            $"behaviour=AiDefaultController)");
                    }
                }

                return;
            }

            // An existing hunter ends the call, so this method never promotes a second one for the
            // team.
            if (isHunterInTeamExist)
                return;

            var botCharactersInTeamCount = GetLiveCharactersCountInOppositeTeam(team);

            if (botCharactersInTeamCount == 0)
                return;

            // The roll repeats on every trigger while the team has no hunter, so a failed roll can
            // succeed on a later wake-up.
            if (!IsHunterShouldBeAssigned(botCharactersInTeamCount))
                return;

            IEnumerable<ServerEntity> orderedBotCharacters = null;

            // Distance ordering needs the player's live character; if it is missing, has no
            // position or is dead, the group's own order is used instead.
            if (playerActor.hasSpawnedCharacter)
            {
                var playerCharacterEntity =
                    _contexts.server.GetEntityWithEntityIdentity(playerActor.spawnedCharacter
                        .CharacterId);

                if (playerCharacterEntity != null
                    && playerCharacterEntity.hasPosition
                    && !playerCharacterEntity.hasDead)
                {
                    var playerPosition = playerCharacterEntity.position.value;

                    // Squared distance keeps the same order as true distance; descending puts the
                    // farthest first, so bots at 4 and 25 are tried as 25 then 4. Both teams are
                    // included here; the loop below filters by team.
                    orderedBotCharacters = _aiCharacters.AsEnumerable()
                        .Select(bot => new
                        {
                            character = bot,
                            distance = (bot.position.value - playerPosition).sqrMagnitude
                        })
                        .OrderByDescending(bot => bot.distance)
                        .Select(bot => bot.character);
                }
            }

            if (orderedBotCharacters == null)
                orderedBotCharacters = _aiCharacters.AsEnumerable();

            // The first candidate on the bot team is promoted and the method returns; if none
            // matches, nothing changes.
            foreach (var botCharacter in orderedBotCharacters)
            {
                if (botCharacter.team.value == team)
                {
                    botCharacter.aiAssignBehaviour.behaviour =
                        Maybe.Some(PlayerHunterPredefinedBehavior);

                    if (Log.IsDebugEnabled())
                    {
                        Log.Debug("Bot behavior resolved (" +
                            $"actor_id={botCharacter.ownerId.Value}," +
                            $"actor_team={botCharacter.team.value}," +
                            $"entity_id={botCharacter.entityIdentity.value}," +
                            $"behaviour=AiPlayerHunter)");
                    }
                    
                    return;
                }
            }
        }

        private int GetLiveCharactersCountInOppositeTeam(Team team)
        {
            var counter = 0;

            foreach (var character in _allLiveCharacters)
                if (character.team.value == team)
                    counter++;

            return counter;
        }

        private bool IsAnyPlayerInOppositeTeam(Team botTeam, out ServerEntity playerActor)
        {
            // Returns the first human on a different team whose SrvActor reports a non-zero
            // available mech count; players with none are passed over.
            foreach (var playerEntity in _playersActors)
            {
                if (playerEntity.team.value == botTeam)
                    continue;

                var actor = new SrvActor(playerEntity, _contexts);

                if (actor.AvailableMechCount() == 0)
                    continue;
                
                playerActor = playerEntity;
                return true;
            }

            playerActor = null;
            return false;
        }

        private bool IsPlayerHunterExist(Team botTeam, out ServerEntity playerHunter)
        {
            foreach (var entity in _aiCharacters)
            {
                if (entity.team.value != botTeam) continue;
                // A bot whose behaviour is None is not a hunter; the name comparison ignores case.
                if (!entity.aiAssignBehaviour.behaviour
                    .TryGet(out var behaviourName)) continue;
                if (!behaviourName.EqualsIgnoreCase(PlayerHunterPredefinedBehavior)) continue;

                playerHunter = entity;
                return true;
            }

            playerHunter = null;
            return false;
        }

        private bool IsHunterShouldBeAssigned(int liveCharactersInOppositeTeam)
        {
            var probability = GetAssignHunterProbability(liveCharactersInOppositeTeam);

            if (probability < 0)
                return false;
            
            // Next(0, 99) yields 0 to 98, so a probability of 6 passes on 6 of 99 values, and 99
            // or more always passes.
            return _random.Next(0, 99) < probability;
        }

        private int GetAssignHunterProbability(int liveCharactersInOppositeTeam)
        {
            // Example: 3 live characters give index 2, which reads 25 from the default table.
            var index = 5 - liveCharactersInOppositeTeam;

            if (index < 0)
                return -1;

            if (_assignHunterProbability.Length == 0)
                return -1;
            
            // A table shorter than needed reuses its last entry: with {10, 20}, 2 characters give
            // index 3 and read 20.
            return index < _assignHunterProbability.Length
                ? _assignHunterProbability[index]
                : _assignHunterProbability[_assignHunterProbability.Length - 1];
        }

        private static int[] GetAssignHunterProbabilities(JasGameConfig config)
        {
            // A missing key yields the default table. A malformed number makes int.Parse throw,
            // which is logged and also yields the default, so bad config never stops construction.
            try
            {
                return config.Settings.Find(CfgAssignHunterProbabilityKey)
                    .Map(value => value.AsString()
                            .Split(CfgAssignHunterProbabilityDelimiters,
                                StringSplitOptions.RemoveEmptyEntries)
                            .Select(int.Parse)
                            .ToArray()) 
                    .GetOrElse(DefaultAssignHunterProbability);
            }
            catch (Exception e)
            {
                Log.Error(e,
                    "Unexpected error on get bot-hunter probabilities. " +
                    "Default value will used.");

                return DefaultAssignHunterProbability;
            }
        }
    }
}

/*
 * Runs every tick over all Actor entities and recomputes each one's online flag from IsStale with
 * a three-second timeout. Work happens only when the flag flips. Going offline disconnects the
 * peer if the actor has a spawned character and a peer, then hands the actor and its character to
 * AI by adding AiBrain components. Coming back online removes AiBrain from the actor and, if the
 * spawned character has one, from the character.
 */
using System.Runtime.CompilerServices;
using Entitas;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network
{
    public class ServerUpdateOnlineStatusSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerUpdateOnlineStatusSystem>();

        /// <summary>
        /// Timeout in seconds, passed to IsStale together with the current seconds since start.
        /// </summary>
        private const float IsOnlineTimeout = 3f;

        private readonly ITimeService _timeService;
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _players;

        public ServerUpdateOnlineStatusSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _contexts = contexts;
            _players = contexts.server.GetGroup(ServerMatcher.Actor);
        }

        public void Execute()
        {
            var seconds = _timeService.TimeSinceStart;
            var server = _contexts.server;

            foreach (var e in _players)
            {
                var actor = e.AsSrvActor(_contexts);
                var isOnline = !actor.IsStale(seconds, IsOnlineTimeout);

                // Comparing with the stored flag keeps the disconnect and AI hand-over from
                // repeating every tick.
                if (actor.Entity.isOnline != isOnline)
                {
                    if (isOnline)
                    {
                        actor.Entity.isOnline = true;

                        ReturnCharacterToPlayerControl(server, actor.Entity);
                    }
                    else
                    {
                        actor.Entity.isOnline = false;
                        // A stale actor without a spawned character is only marked offline and
                        // keeps its connection.
                        if (actor.Entity.hasSpawnedCharacter && actor.TryGetPeer(out var peer))
                            peer.Disconnect("Switch player to offline mode by timeout");

                        SwitchOfflineActorToAiControl(server, actor.Entity);
                    }
                }
            }
        }


        /// <summary>
        /// Exits early when there is no spawned character, when the character entity is not found,
        /// or when it is already AI-driven. In each of those cases the actor also gets no AiBrain.
        /// </summary>
        private static void SwitchOfflineActorToAiControl(ServerContext server, ServerEntity actor)
        {
            if (!actor.hasSpawnedCharacter)
                return;

            var characterId = actor.spawnedCharacter.CharacterId;
            var characterEntity = server.GetEntityWithEntityIdentity(characterId);

            if (characterEntity == null)
                return;

            if (characterEntity.hasAiBrain)
                return;

            if (Log.IsDebugEnabled())
            {
                Log.Debug("Player character switched to AI control (" +
                          $"actor_id={actor.actor.ActorId}," +
                          $"entity_id={characterEntity.entityIdentity.value})");
            }

            // The actor and its character both get a brain keyed by the same actor id.
            actor.AddAiBrain(actor.actor.ActorId);
            characterEntity.AddAiBrain(actor.actor.ActorId);
        }

        private static void ReturnCharacterToPlayerControl(ServerContext server, ServerEntity actor)
        {
            // The actor's brain is removed whether or not a character exists. The character's
            // brain is removed only when the character is found and has one.
            if (actor.hasAiBrain)
            {
                actor.RemoveAiBrain();
            }

            if (!actor.hasSpawnedCharacter)
                return;

            var characterId = actor.spawnedCharacter.CharacterId;
            var characterEntity = server.GetEntityWithEntityIdentity(characterId);

            if (characterEntity == null)
                return;

            if (!characterEntity.hasAiBrain)
                return;

            if (Log.IsDebugEnabled())
            {
                Log.Debug("Character control returned to player (" +
                          $"actor_id={actor.actor.ActorId}," +
                          $"entity_id={characterEntity.entityIdentity.value})");
            }

            characterEntity.RemoveAiBrain();
        }
    }
}

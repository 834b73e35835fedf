/*
 * Picks a random online player to act as an AI brain. UpdateOnlinePlayers takes a snapshot of
 * actor ids from entities with Actor, client peer and Online components. ResolverAiBrain draws
 * from that snapshot, so it only sees players that were online at the last update.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiServerBrainResolver : IAiBrainResolver
    {
        private readonly IGroup<ServerEntity> _onlinePlayerEntities;
        private readonly List<CcgActorId> _onlinePlayers;
        private readonly Random _random;

        public AiServerBrainResolver(Contexts contexts)
        {
            _onlinePlayerEntities = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Actor, ServerMatcher.SrvClientPeer, ServerMatcher.Online));
            _onlinePlayers = new List<CcgActorId>();
            _random = new Random();
        }

        public void UpdateOnlinePlayers()
        {
            _onlinePlayers.Clear();
            foreach (var playerEntity in _onlinePlayerEntities)
            {
                _onlinePlayers.Add(playerEntity.actor.ActorId);
            }
        }

        public Maybe<CcgActorId> ResolverAiBrain()
        {
            if (_onlinePlayers.Count == 0)
            {
                return Maybe<CcgActorId>.None;
            }

            return Maybe<CcgActorId>.Some(GetOnlineBrain(_onlinePlayers));
        }

        private CcgActorId GetOnlineBrain(List<CcgActorId> onlineBrains)
        {
            // Example: with three online players and a random draw of 7, index 7 % 3 = 1 picks the
            // second player.
            var index = Math.Abs(_random.Next()) % onlineBrains.Count;
            return onlineBrains[index];
        }
    }
}

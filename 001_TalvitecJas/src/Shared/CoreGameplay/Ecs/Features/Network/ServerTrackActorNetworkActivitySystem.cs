/*
 * Server message handler that records activity for the actor of the player who sent a message. The
 * time it records is the time service's seconds since start.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network
{
    public class ServerTrackActorNetworkActivitySystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, INetworkMessage>
    {
        private readonly ITimeService _time;

        public ServerTrackActorNetworkActivitySystem(Contexts contexts, ITimeService time) : base(contexts)
        {
            _time = time;
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, INetworkMessage message)
        {
            var actor = Contexts.server.GetEntityWithSrvPlayerIdentity(playerId);
            // Messages from a player who has no actor entity are dropped without effect.
            if (actor == null)
                return;

            // TimeSinceStart is in seconds and is converted to a TimeSpan for the activity record.
            actor.AsSrvActor(Contexts).TrackActivity(TimeSpan.FromSeconds(_time.TimeSinceStart));
        }
    }
}

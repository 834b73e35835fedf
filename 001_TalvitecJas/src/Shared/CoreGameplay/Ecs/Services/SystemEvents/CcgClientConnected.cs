/*
 * System event for a client connection, carrying the game id, the actor id and the connection
 * time. Accept dispatches to the visitor's overload for this type, and Recycle does nothing.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents
{
    public class CcgClientConnected : ICcgSystemEvent
    {
        public readonly Talvitec.Jas.Shared.Model.GameId GameId;
        public readonly CcgActorId ActorId;
        public readonly TimeSpan ConnectionTime;
        public CcgClientConnected(Talvitec.Jas.Shared.Model.GameId gameId, CcgActorId actorId, TimeSpan connectionTime)
        {
            GameId = gameId;
            ActorId = actorId;
            ConnectionTime = connectionTime;
        }

        public void Accept(ICcgSystemEventVisitor visitor) =>
            visitor.Visit(this);

        public void Recycle() { }
    }
}

/*
 * Receives the player's actor id and exposes it afterwards.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events {
    public interface IPlayerActorReceiver {
        CcgActorId ActorId { get; }
        
        void ReceivePlayerActor(CcgActorId actorId);
    }
}

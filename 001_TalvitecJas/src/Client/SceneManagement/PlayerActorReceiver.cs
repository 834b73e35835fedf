using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Client.SceneManagement
{
    /// <summary>
    /// Keeps the local player's actor id once the battle connection reports it, for the services
    /// of the same battle that look the player up.
    /// </summary>
    public sealed class PlayerActorReceiver : IPlayerActorReceiver
    {
        public CcgActorId ActorId { get; private set; }

        public void ReceivePlayerActor(CcgActorId actorId)
        {
            ActorId = actorId;
        }
    }
}

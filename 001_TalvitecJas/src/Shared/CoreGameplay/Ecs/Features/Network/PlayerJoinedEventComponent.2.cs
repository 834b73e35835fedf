/*
 * Events-context component carrying the joined player's id, actor id and a player count.
 */
using Entitas;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network
{
    [Events]
    public class PlayerJoinedEventComponent : IComponent
    {
        public PlayerId playerId;
        public CcgActorId playerActorId;
        public int playersCount;
    }
}

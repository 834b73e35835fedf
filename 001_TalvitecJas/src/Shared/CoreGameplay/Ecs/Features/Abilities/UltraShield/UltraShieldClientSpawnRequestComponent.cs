/*
 * Client-only request naming an ultra shield ability entity whose client copy should receive the
 * server's component data.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    [Client]
    public class UltraShieldClientSpawnRequestComponent : IComponent
    {
        public CcgEntityId abilityEntityId;
    }
}

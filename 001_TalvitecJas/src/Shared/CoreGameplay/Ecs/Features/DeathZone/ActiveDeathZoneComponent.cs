/*
 * Flag component that marks a server entity whose death zone is currently active.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone
{
    [Server]
    public class ActiveDeathZoneComponent : IComponent
    {
        
    }
}

/*
 * Client component holding a warning zone registered by a scene sub-view.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone
{
    [Client]
    public class WarningZoneComponent: IComponent
    {
        public IWarningZone zone;
    }
}

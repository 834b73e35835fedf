/*
 * Number of ticks the entity's timer produced in one frame.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    [Client]
    [Server]
    public class TicksComponent : IComponent
    {
        public int count;
    }
}

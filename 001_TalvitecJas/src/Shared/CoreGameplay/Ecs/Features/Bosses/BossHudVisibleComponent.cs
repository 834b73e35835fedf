/*
 * A data-free unique client flag; at most one entity can carry it, making it a single on/off
 * switch.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses
{
    [Unique]
    [Client]
    public class BossHudVisibleComponent : IComponent
    {
    }
}

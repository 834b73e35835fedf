/*
 * Client-context component that names one entity id, indexed so the entities holding it can be
 * found by that id.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input
{
    [Client]
    public class BlockLookInputOfComponent : IComponent
    {
        [EntityIndex] public CcgEntityId blockedEntityId;
    }
}

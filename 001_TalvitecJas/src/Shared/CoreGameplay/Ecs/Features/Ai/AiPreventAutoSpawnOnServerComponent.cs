/*
 * Server component with no data; its presence on an entity is the flag.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Server]
    public class AiPreventAutoSpawnOnServerComponent : IComponent
    {
    }
}

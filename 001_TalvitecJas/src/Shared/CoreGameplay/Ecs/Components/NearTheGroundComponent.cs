/*
 * Marker component without fields; only whether an entity has it matters.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    public class NearTheGroundComponent : IComponent
    {
    }
}

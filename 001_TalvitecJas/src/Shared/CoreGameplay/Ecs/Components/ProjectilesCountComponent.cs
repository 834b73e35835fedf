/*
 * Holds an unsigned projectile count with no logic of its own.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    public class ProjectilesCountComponent : IComponent
    {
        public uint Value;
    }
}

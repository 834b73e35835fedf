using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions
{
    /// <summary>
    /// The explosion a view plays when its entity dies: the prefab's asset name and how long the
    /// explosion stays before it is destroyed (seconds).
    /// </summary>
    [Client]
    public class DeathExplosionComponent : IComponent
    {
        public string assetName;
        public float timer;
    }
}

using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions
{
    /// <summary>
    /// Flag for an explosion's view entity: its asset is looked up under "Explosions/".
    /// </summary>
    [Client]
    public class ExplosionComponent : IComponent
    {
    }
}

/*
 * Client-only component holding the scene object that represents a dynamic environment entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    [Client]
    public class DynamicEnvironmentViewLinkComponent : IComponent
    {
        public IDynamicEnvironment dynamicObject;
    }
}

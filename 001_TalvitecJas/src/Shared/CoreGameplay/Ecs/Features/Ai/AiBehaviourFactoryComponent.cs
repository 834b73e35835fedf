/*
 * Unique component holding the AI behaviour factory, exposed through a service locator.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Unique]
    [ServiceLocator]
    public sealed class AiBehaviourFactoryComponent : IComponent
    {
        public IAiBehaviourFactory factory;
    }
}

/*
 * Unique context component holding the shared ClientInterpolationManager instance, marked for
 * service-locator access.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation
{
    [ServiceLocator, Unique]
    public class InterpolationManagerComponent : IComponent
    {
        public ClientInterpolationManager value;
    }
}

/*
 * Entitas component that attaches an aim bounding-box view object to an entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{

    [Client]
    public class AimBoundingBoxComponent : IComponent
    {
        public IAimBoundingBoxView boundingBox;
    }
}

/*
 * Client-side component holding the object that provides a visibility marker's position.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public class VisibilityMarkerComponent : IComponent
    {
        public IVisibilityMarkerPositionProvider positionProvider;
    }
}

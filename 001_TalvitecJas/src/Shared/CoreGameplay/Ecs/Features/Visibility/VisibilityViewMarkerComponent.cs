/*
 * Client-side component holding the UI marker object that displays an entity's visibility marker.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public class VisibilityViewMarkerComponent : IComponent
    {
        public IVisibilityMarkerUI marker;
    }
}

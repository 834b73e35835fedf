/*
 * Holds the view controller associated with an entity.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    public class ViewComponent : IComponent {
        public IViewController Controller;
    }
}

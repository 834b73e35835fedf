/*
 * Holds the HUD element controller as a unique service-locator component, so one instance is
 * shared.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.UI;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [ServiceLocator, Unique]
    public sealed class HudElementsControllerComponent : IComponent {
        public IHudElementController controller;
    }
}

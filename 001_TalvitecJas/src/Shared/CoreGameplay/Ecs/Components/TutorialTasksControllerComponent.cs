/*
 * Unique component that exposes the tutorial task controller through the service locator.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.UI;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [ServiceLocator, Unique]
    public sealed class TutorialTasksControllerComponent : IComponent {
        public ITutorialTaskController controller;
    }
}

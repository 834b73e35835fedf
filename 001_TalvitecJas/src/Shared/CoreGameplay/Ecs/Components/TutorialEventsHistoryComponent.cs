/*
 * Unique service-locator component holding the tutorial event history object shared across the
 * context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [ServiceLocator, Unique]
    public sealed class TutorialEventsHistoryComponent : IComponent {
        public TutorialEventsHistory history;
    }
}

/*
 * Holds the analytics client as a unique component, so one instance serves the whole context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Analytics.Client;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [ServiceLocator, Unique]
    public class AnalyticsClientComponent : IComponent {
        public IAnalyticsClient analyticsClient;
    }
}

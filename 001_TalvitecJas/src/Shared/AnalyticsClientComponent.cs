/*
 * Entitas component that holds the one analytics client for the client context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Analytics.Client;

namespace Talvitec.Jas.Shared
{
    [Client]
    [Unique]
    public class AnalyticsClientComponent : IComponent
    {
        public IAnalyticsClient analyticsClient;
    }
}

/*
 * Connection quality watcher: Execute is its update step, and it reports the quality level and
 * optional metric values.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.Features.ConnectionQuality
{
    public interface IConnectionQualityBehaviourWatcher
    {
        ConnectionQualityType GetConnectionQuality();
        Maybe<float> FindMetric(ConnectionQualityMetric metric);
        void Execute();
    }
}

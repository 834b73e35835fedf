/*
 * Model for a segmented HP bar with observable current and deferred values, a total segment count
 * and an available segment count.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentSegmentedHpBar : ModelComponentBase
    {
        public NotifierProperty<float> Value { get; } = new NotifierProperty<float>();
        public NotifierProperty<float> DeferredValue { get; } = new NotifierProperty<float>();
        public NotifierProperty<int> Segments { get; } = new NotifierProperty<int>();
        public NotifierProperty<int> AvailableSegments { get; } = new NotifierProperty<int>();
    }
}

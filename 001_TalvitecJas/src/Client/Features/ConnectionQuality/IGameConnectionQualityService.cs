/*
 * Connection quality service exposing a quality level and per-metric values as Maybe, so a metric
 * may have no value. Quality runs from Low 0 to High 2, with None -1 and Unknown -2 below that.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.Features.ConnectionQuality
{
    public interface IGameConnectionQualityService
    {
        Maybe<float> FindMetric(ConnectionQualityMetric metric);
        ConnectionQualityType Quality { get; }
    }
    
    public enum ConnectionQualityType
    {
        Unknown = -2,
        None = -1,
        Low = 0,
        Normal = 1,
        High = 2
    }
    
    public enum ConnectionQualityMetric
    {
        Ping,
        ServerRate,
        ServerRateFactor
    }
}

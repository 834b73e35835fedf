/*
 * A single shared IPerformanceService whose methods all do nothing, so callers can hold one
 * without tracking anything. The private constructor leaves Instance as the only object.
 */
namespace Talvitec.Jas.Shared.Performance
{
    public class NullPerformanceService : IPerformanceService
    {
        public static readonly NullPerformanceService Instance =
            new NullPerformanceService();
        
        private NullPerformanceService()
        {
        }

        public void TrackPerformance(Symbol subject, float time)
        {
        }

        public void TrackFps(float fps)
        {
        }

        public void CloseInterval()
        {
        }

        public void Flush()
        {
        }
    }
}

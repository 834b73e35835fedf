namespace Talvitec.Jas.Shared.Performance
{
    /// <summary>
    /// Collects timings per subject and frame rates, and hands each closed interval to its
    /// storage.
    /// </summary>
    public interface IPerformanceService
    {
        void TrackPerformance(Symbol subject, float time);

        void TrackFps(float fps);

        void CloseInterval();

        void Flush();
    }
}

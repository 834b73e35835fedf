using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.Performance
{
    /// <summary>
    /// Where closed performance intervals go: Begin, one Write per subject, End, then Flush.
    /// </summary>
    public interface IPerformanceStorage
    {
        void Begin();

        void Write(GameId gameId, string map, float timeSinceStart, Symbol subject, Histogram histogram);

        void End();

        void Flush();
    }
}

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Counters of a game session: the time a game spends idle and active.
    /// </summary>
    public interface IStatisticsService
    {
        void AddIdle(float seconds);

        void AddActive(float seconds);
    }
}

using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Counters of a game session: the frame, time spent idle and active, connects and disconnects.
    /// </summary>
    public interface IStatisticsService
    {
        uint Frame { get; }

        double Idle { get; }

        double Active { get; }

        int ConnectCount { get; }

        int DisconnectCount { get; }

        void AddIdle(float seconds);

        void AddActive(float seconds);

        void AddConnected(TimeSpan connectionTime);

        void AddDisconnected();

        void SetGameFrame(uint frame);
    }
}

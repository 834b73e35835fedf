/*
 * Keeps running client statistics: the game frame set through SetGameFrame, idle and active time
 * summed from float seconds into double totals, and counts of connects and disconnects. Every
 * setter is private, so the Add and Set methods are the only way to change these values, and
 * nothing here resets them.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    using System;
    using Shared.CoreGameplay.Ecs.Services;

    public class StatisticsService : IStatisticsService
    {
        #region Frame

        public uint Frame { get; private set; }

        #endregion

        #region Active/Idle time

        public double Idle { get; private set; }

        public double Active { get; private set; }

        public void AddIdle(float seconds)
        {
            Idle += seconds;
        }

        public void AddActive(float seconds)
        {
            Active += seconds;
        }

        #endregion

        #region Reconnects

        public int ConnectCount { get; private set; }

        public int DisconnectCount { get; private set; }

        public void AddConnected(TimeSpan connectionTime)
        {
            ++ConnectCount;
        }

        public void AddDisconnected()
        {
            ++DisconnectCount;
        }

        #endregion

        public void SetGameFrame(uint frame)
        {
            Frame = frame;
        }
    }
}

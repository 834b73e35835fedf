/*
 * Runs an action at most once per period when polled through Invoke; the first run comes only
 * after one full period from construction. With a 5 s period polled every second, it runs near 5
 * s, 10 s and so on.
 */
using System;
using System.Diagnostics;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public sealed class PeriodicalAction
    {
        readonly Stopwatch _timeSinceLastAction;
        readonly TimeSpan _period;
        readonly Action _action;

        public PeriodicalAction(TimeSpan period, Action action)
        {
            _timeSinceLastAction = Stopwatch.StartNew();
            _period = period;
            _action = action;
        }

        public void Invoke()
        {
            if (_timeSinceLastAction.Elapsed < _period)
            {
                return;
            }

            try
            {
                _action();
            }
            finally
            {
                // Restarting in finally makes a throwing action wait a full period too, while the
                // exception still reaches the caller.
                _timeSinceLastAction.Restart();
            }
        }
    }
}

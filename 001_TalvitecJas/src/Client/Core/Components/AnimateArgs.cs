/*
 * Event payload for a two-flag animation handshake. Handle marks a request as taken but
 * unfinished, Done marks it finished, and Reset clears both flags. DoAnimate yields once per frame
 * while a handled request is still unfinished.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public class AnimateArgs : IEventArgs
    {
        public bool isDone;
        public bool isHandle;

        public AnimateArgs(ISpeedProvider speedProvider)
        {
            SpeedProvider = speedProvider;
        }

        public ISpeedProvider SpeedProvider { get; }

        public void Done()
        {
            isDone = true;
        }

        public void Handle()
        {
            isHandle = true;
            isDone = false;
        }

        public void Reset()
        {
            isDone = false;
            isHandle = false;
        }

        public IEnumerator DoAnimate()
        {
            while (isHandle && !isDone)
            {
                yield return null;
            }
        }

        /// <summary>
        /// True only after both Handle and Done have run. Handle always clears isDone again.
        /// </summary>
        public bool IsAnimate()
        {
            return isHandle && isDone;
        }
    }
}

/*
 * Records named tutorial events as a set. Invoking a name twice keeps one entry, and HasEvent
 * reports whether a name was ever invoked.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial
{
    public sealed class TutorialEventsHistory
    {
        private readonly HashSet<string> _events = new HashSet<string>();

        public void InvokeEvent(string eventName)
        {
            _events.Add(eventName);
        }

        public bool HasEvent(string eventName)
        {
            return _events.Contains(eventName);
        }
    }
}

/*
 * Wraps one linked list of dialog history entries, created empty and kept in the same instance for
 * the object's lifetime.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public class ControllersHistory
    {
        public ControllersHistory()
        {
            History = new LinkedList<DialogHistoryContainer>();
        }

        public LinkedList<DialogHistoryContainer> History { get; }
    }
}

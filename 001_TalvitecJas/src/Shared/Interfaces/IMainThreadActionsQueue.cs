using System;
using System.Runtime.CompilerServices;

namespace Talvitec.Jas.Shared.Interfaces
{
    /// <summary>
    /// Hands an action from any thread to the main thread, where queued actions run in order.
    /// </summary>
    public interface IMainThreadActionsQueue
    {
        void Enqueue(
            Action action,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);
    }
}

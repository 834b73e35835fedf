/*
 * Collects actions from any thread and runs them later inside the update callback of the
 * ITimeProvider given to the constructor. Enqueue stores each action with its caller's member
 * name, file and line under a lock on the queue. Each callback moves the whole queue into a reused
 * list under that lock and runs the actions outside it, logging any exception with those caller
 * details. Dispose unsubscribes and drops pending actions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.Utils
{
    public class MainThreadActionsQueue: IMainThreadActionsQueue, IDisposable
    {
        private readonly ITimeProvider        _mainThreadUpdate;
        private readonly Queue<ScheduledAction> _actionsQueue = new Queue<ScheduledAction>();
        private readonly List<ScheduledAction> _actionsToPerform = new List<ScheduledAction>();

        private bool _disposed;

        private class ScheduledAction
        {
            public ScheduledAction(Action action, string memberName, string sourceFilePath, int sourceLineNumber)
            {
                this.Action = action;
                this.MemberName = memberName;
                this.SourceFilePath = sourceFilePath;
                this.SourceLineNumber = sourceLineNumber;
            }

            public readonly Action Action;
            public readonly string MemberName;
            public readonly string SourceFilePath;
            public readonly int    SourceLineNumber;
        }

        public MainThreadActionsQueue(ITimeProvider mainThreadUpdate)
        {
            this._mainThreadUpdate = mainThreadUpdate;
            // Subscribing here means actions start running from the first callback; Dispose is
            // where the subscription ends.
            this._mainThreadUpdate.Subscribe(OnMainThreadUpdate);
        }

        public void Dispose()
        {
            if (this._disposed) {
                return;
            }

            this._mainThreadUpdate.UnSubscribe(OnMainThreadUpdate);
            lock (this._actionsQueue) {
                this._actionsQueue.Clear();
            }

            this._disposed = true;
        }

        static readonly ILog Log = LogManager.CreateLog<MainThreadActionsQueue>();

        public void Enqueue(
            Action action, 
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            lock (this._actionsQueue) {
                this._actionsQueue.Enqueue(new ScheduledAction(action, memberName, sourceFilePath, sourceLineNumber));
            }
        }

        private void OnMainThreadUpdate(float a)
        {
            try {
                lock (this._actionsQueue) {
                    if (this._actionsQueue.Count == 0) {
                        return;
                    }

                    // Snapshotting and clearing before running lets actions enqueue more work
                    // without contending for the lock while running; that new work waits for the
                    // next callback.
                    this._actionsToPerform.AddRange(this._actionsQueue);
                    this._actionsQueue.Clear();
                }

                foreach (ScheduledAction action in this._actionsToPerform) {
                    ExecuteAction(action);
                }
            }
            finally {
                // Cleared in finally so the reused list starts empty at each callback even if the
                // loop throws.
                this._actionsToPerform.Clear();
            }
        }

        private static void ExecuteAction(ScheduledAction action)
        {
            // Each action is wrapped separately, so a throwing action is logged and the rest of
            // the batch still runs.
            try {
                action.Action();
            }
            catch (Exception e) {
                Log.Error(e, $"Unexpected error on process action (member_name={action.MemberName},source_path={action.SourceFilePath},source_line={action.SourceLineNumber})");
            }
        }
    }
}

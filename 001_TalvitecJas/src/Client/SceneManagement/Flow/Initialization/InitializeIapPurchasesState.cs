/*
 * Connects the scene's JasIapListener to the player manager, binds it as IJasIapListener, then
 * waits while pending purchases are processed. Neither a missing listener nor a failed processing
 * task stops the pipeline; both are only logged.
 */
using System.Collections;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Purchases;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class InitializeIapPurchasesState : InitializeAsyncApplicationStateBase
    {
        public InitializeIapPurchasesState(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }

        protected override IEnumerator InitializationProcess()
        {
            var jasIapListener = Object.FindObjectOfType<JasIapListener>();
            if (jasIapListener == null)
            {
                LogCompanion.Error(Log, "JasIapListener not found!");
                // Ending the iterator normally lets the base wrapper advance, with IJasIapListener
                // left unbound.
                yield break;
            }
            
            // Needs the IPlayerManagerHighLevel binding made by InitializeMetaClientState to exist
            // already.
            jasIapListener.SetPlayerManager(Container.Di.Resolve<IPlayerManagerHighLevel>());
            Container.Di.BindInstance<IJasIapListener>(jasIapListener);

            // Обрабатываем накопившиеся незаконченные транзакции
            var pendingPurchasesProcessTask = jasIapListener.ProcessPendingPurchases();
            yield return TasksUtils.WaitWithCoroutine(pendingPurchasesProcessTask);

            // A faulted task holds an AggregateException. Each inner exception is logged
            // separately, and none is rethrown, so the state completes either way.
            if (pendingPurchasesProcessTask.IsFaulted)
            {
                LogCompanion.Error(Log, "ProcessPendingPurchases task failed with the following exceptions:");
                if (pendingPurchasesProcessTask.Exception != null)
                {
                    foreach (var exception in pendingPurchasesProcessTask.Exception.InnerExceptions)
                    {
                        LogCompanion.Error(Log, exception, "ProcessPendingPurchases task failed");
                    }
                }
            }
            else
            {
                LogCompanion.Info(Log, "ProcessPendingPurchases task completed successfully.");
            }
        }
    }
}

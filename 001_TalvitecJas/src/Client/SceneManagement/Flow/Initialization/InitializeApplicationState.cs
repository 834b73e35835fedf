/*
 * Base classes for the initialization pipeline's states. Enter runs Handle. A state that answers
 * GoToNextState advances the pipeline at once; one that answers Wait must call GoToNextState
 * itself later. The async base implements Handle by running a coroutine on a per-state process
 * aggregator. It catches exceptions from that coroutine, routes them to OnError, and advances only
 * after the coroutine ends without error.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using Zenject;
using ILog = Talvitec.Jas.Shared.Logging.ILog;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public abstract class InitializeApplicationStateBase : IState
    {
        protected readonly ILog Log;

        private readonly IInitializeApplicationPipeline _pipeline;
        
        protected readonly ApplicationContainer Container;
        protected DiContainer Di => Container.Di;

        private IFsm _fsm;

        protected InitializeApplicationStateBase(ApplicationContainer container, IInitializeApplicationPipeline pipeline)
        {
            _pipeline = pipeline;
            Container = container;
            // The log is named after the concrete state type, not this base class.
            Log = LogManager.CreateLog(GetType());
        }

        public void SetFsm(IFsm fsm)
        {
            _fsm = fsm;
        }

        public virtual void Enter()
        {
            var resolution = Handle();
            // Any other resolution, Wait included, leaves the state active until GoToNextState is
            // called.
            if (resolution == InitializationResolution.GoToNextState)
            {
                GoToNextState();
            }
        }

        public virtual void Exit()
        {
        }

        protected abstract InitializationResolution Handle();

        protected void GoToNextState()
        {
            _pipeline.GoToNextState();
        }
    }

    public abstract class InitializeAsyncApplicationStateBase : InitializeApplicationStateBase
    {
        protected readonly IProcessAggregator ProcessAggregator;
        
        private ICoroutineProcessor _process;

        protected InitializeAsyncApplicationStateBase(ApplicationContainer container,
            IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
            // Each async state gets its own aggregator, which Exit uninitializes. OnError
            // overrides also register their dialogs on it.
            ProcessAggregator = container.ProcessAggregatorsFactory.Create();
        }


        public override void Exit()
        {
            ProcessAggregator.UnInit();
            base.Exit();
        }

        protected override InitializationResolution Handle()
        {
            _process = ProcessAggregator.RegisterIEnumerateProcessor(InitializationProcessInternal());
            return InitializationResolution.Wait;
        }

        /// <summary>
        /// The inner enumerator is stepped by hand because C# forbids yield return inside a try
        /// block that has a catch, and each MoveNext must be guarded. Creating the enumerator is
        /// guarded as well. An InitializationProcess override that is a plain method rather than an
        /// iterator does its work at call time, and an exception there ends this wrapper after
        /// OnError without advancing.
        /// </summary>
        private IEnumerator InitializationProcessInternal()
        {
            IEnumerator initializationProcess = null;
            try
            {
                initializationProcess = InitializationProcess();
            }
            catch (Exception exception)
            {
                OnErrorInternal(exception);
            }

            if (initializationProcess == null)
            {
                yield break;
            }

            var success = true;
            while (true)
            {
                object current;
                try
                {
                    if (!initializationProcess.MoveNext())
                    {
                        break;
                    }

                    current = initializationProcess.Current;
                }
                catch (Exception exception)
                {
                    success = false;
                    OnErrorInternal(exception);
                    break;
                }

                yield return current;
            }

            // After a failure the pipeline does not advance; an OnError override may call Retry to
            // run the work again.
            if (!success)
            {
                LogCompanion.Error(Log, $"{GetType()}. Initialization process finished with errors (see logs for details)");
                yield break;
            }

            GoToNextState();
        }

        private void OnErrorInternal(Exception exception)
        {
            // Exceptions from OnError itself are logged and swallowed, so an exception in a
            // handler does not escape the coroutine.
            LogCompanion.Error(Log, exception, $"{GetType()}. Unexpected error in initialization process");

            try
            {
                OnError(exception);
            }
            catch (Exception subException)
            {
                LogCompanion.Error(Log, subException, $"{GetType()}.Unexpected error in error handler");
            }
        }

        protected virtual void OnError(Exception exception)
        {
        }

        /// <summary>
        /// Drops the current wrapper and registers a fresh one. The new wrapper calls
        /// InitializationProcess again, so the work restarts from the beginning.
        /// </summary>
        protected void Retry()
        {
            ProcessAggregator.UnregisterIEnumerateProcessor(_process);
            _process = ProcessAggregator.RegisterIEnumerateProcessor(InitializationProcessInternal());
        }

        protected abstract IEnumerator InitializationProcess();
    }
}

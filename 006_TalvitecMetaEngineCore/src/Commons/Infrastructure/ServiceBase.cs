/*
 * Runs a named, long-lived service on its own background thread, with a lifecycle state guarded by
 * a lock. Start moves a startable service to Pending, runs Init on the caller's thread, then marks
 * it Running and launches a thread that runs Service until it returns or throws. After that the
 * state is Stopped. Stop only marks the service Stopping and calls StopRequested, so the subclass
 * must make Service return for the state to reach Stopped.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Commons.Infrastructure
{
    public abstract class ServiceBase : IService
    {
        private ServiceState _state;

        protected readonly ILog Log;
        protected abstract void Init();
        protected abstract void Service();

        private readonly object _syncRoot = new object();

        protected ServiceBase(string name)
        {
            _state = ServiceState.Created;
            Name = name;
            Log = LogManager.Create(name);
        }

        public string Name { get; }

        public ServiceState State
        {
            get
            {
                lock (_syncRoot) return _state;
            }
        }

        public void Start()
        {
            Log.I("Service start requested.");
            lock (_syncRoot)
            {
                // Starting is refused while Pending, Running or Stopping, so a stopped service can
                // be started again but two Start calls can never both run Init.
                if (_state == ServiceState.Pending || _state == ServiceState.Running || _state == ServiceState.Stopping)
                {
                    Log.I($"Can't start service in '{_state}' state.");
                    return;
                }

                // Pending is set inside the lock while Init runs outside it, so a slow Init
                // doesn't block State readers, and other Start or Stop calls are refused
                // meanwhile.
                _state = ServiceState.Pending;
            }

            var sw = Stopwatch.StartNew();
            try
            {
                Log.I("Starting service...");
                Init();
            }
            catch (Exception e)
            {
                Log.E($"Error on start service (elapsed={sw.Elapsed.PrettyElapsed()}):" + Environment.NewLine + e);
                lock (_syncRoot)
                {
                    // A failed Init leaves the service Stopped, and no service thread is started.
                    _state = ServiceState.Stopped;
                }

                return;
            }

            Log.I($"Service started (elapsed={sw.Elapsed.PrettyElapsed()})");
            lock (_syncRoot)
            {
                // Running is set before the thread starts, so Stop may be called before Service
                // has begun.
                _state = ServiceState.Running;
            }

            // As a background thread it doesn't keep the process alive when the process exits.
            new Thread(StartService)
            {
                Name = Name,
                IsBackground = true,
            }.Start();
        }

        public void Stop()
        {
            Log.I("Service stop requested.");
            lock (_syncRoot)
            {
                // Of the states checked here, only Running can move to Stopping; a stop requested
                // while Init is still running is ignored, not deferred.
                if (_state == ServiceState.Created || _state == ServiceState.Pending || _state == ServiceState.Stopping || _state == ServiceState.Stopped)
                {
                    Log.I($"Can't stop service in '{_state}' state.");
                    return;
                }

                _state = ServiceState.Stopping;
            }

            try
            {
                // Errors from the stop notification are only logged, and the state stays Stopping
                // until Service returns.
                StopRequested();
            }
            catch (Exception e)
            {
                Log.E("Error on notify service that stop was requested:" + Environment.NewLine + e);
            }
        }

        protected virtual void StopRequested()
        {
        }

        private void StartService()
        {
            try
            {
                Service();
            }
            catch (Exception e)
            {
                Log.E("An unhandled error occured, service stopped:" + Environment.NewLine + e);
                lock (_syncRoot)
                {
                    // Whether Service throws or returns, the state ends as Stopped, which allows a
                    // later Start.
                    _state = ServiceState.Stopped;
                }

                return;
            }
            
            lock (_syncRoot)
            {
                Log.I("Service stopped.");
                _state = ServiceState.Stopped;
            }
        }
    }
}

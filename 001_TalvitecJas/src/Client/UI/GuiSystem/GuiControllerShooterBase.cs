/*
 * A base GUI controller that sets up a process aggregator, a subscription aggregator and a
 * close-click event. It also provides a way to run one coroutine per key. The process aggregator
 * is created lazily in BeforeCustomInit from the injected error handler and coroutine manager. On
 * uninit, the processes stop, the subscriptions are dropped and all asset holders are released.
 * Subclasses start coroutines through StartSingleProcess, which skips a key whose previous run has
 * not yet completed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System.BaseController;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.Core.Localizations;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    public abstract class GuiControllerShooterBase<TGuiViewModel> : GUIControllerBase<TGuiViewModel>
        where TGuiViewModel : ViewModelGuiBase, new()
    {
        protected ProcessAggregator aib;
        protected SubscribeAggregator SubscribeAggregator;
        /// <summary>
        /// The last processor started for each key, checked by StartSingleProcess to see whether a
        /// run is still going.
        /// </summary>
        private readonly Dictionary<string, ICoroutineProcessor> _processes = new Dictionary<string, ICoroutineProcessor>();
        public GameEvent<GameEventArgs> OnCloseClick { get; private set; }

        public TGuiViewModel ViewModel => base.ViewModel as TGuiViewModel;

        [Inject]
        private IErrorHandler _errorHandler;

        [Inject]
        private ICoroutineManager _coroutineManager;

        [Inject]
        protected IResourcesAggregator _resourcesAggregator;

        [Inject]
        protected ILocalizationManager localization;

        protected GuiControllerShooterBase()
        {
            SubscribeAggregator = new SubscribeAggregator();
            OnCloseClick = new GameEvent<GameEventArgs>();
            // Teardown is hooked in the constructor, so every instance cleans up on uninit without
            // overriding anything.
            OnUninit += HandleUninit;
        }

        protected override void BeforeCustomInit()
        {
            base.BeforeCustomInit();
            // The aggregator is created only once, so a second init reuses the existing one.
            if (aib == null)
            {
                aib = new ProcessAggregator(_errorHandler, _coroutineManager);
            }
        }

        /// <summary>
        /// The key defaults to the calling member's name. For example, if OnBuyClick calls this
        /// twice while its first coroutine runs, the second call is dropped. Once the first run is
        /// complete, the call replaces the entry and starts a new run.
        /// </summary>
        protected void StartSingleProcess(IEnumerator process, [CallerMemberName] string key = "default_process")
        {
            if (_processes.TryGetValue(key, out var existProcess))
            {
                if (!existProcess.IsCompleted)
                {
                    return;
                }
            }

            _processes[key] = aib.RegisterIEnumerateProcessor(process);
        }

        /// <summary>
        /// Stops the registered processes and then drops the event subscriptions before releasing
        /// the assets loaded through the resources aggregator.
        /// </summary>
        private void HandleUninit()
        {
            aib.UnInit();
            SubscribeAggregator.Unsubscribe();
            _resourcesAggregator.ReleaseAllAssetHolders();
        }
    }
}

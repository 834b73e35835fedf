/*
 * A base uGUI view that gives subclasses a process aggregator and a subscription aggregator. It
 * localizes and injects its child components on each init. BeforeCustomInit creates the
 * aggregators once, then looks up the child ITextLocalizer and INeedInjection components once,
 * including inactive ones, and caches them. On every init it localizes all the localizers and
 * injects all the requesters through the GUI factory. It then calls AfterInjection on those that
 * implement IHaveInjectionCallback. Unity's Awake is routed to CustomAwake, which runs before
 * init, so the aggregator properties throw if used there. On uninit, the processes are stopped and
 * the subscriptions are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.GUI.Exceptions;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.Core.Localizations;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    public abstract class GuiViewShooterBase<TViewModel> : ViewUguiBase<TViewModel>
        where TViewModel : ViewModelGuiBase
    {
        [Inject]
        protected ILocalizationManager localizationManager;
        private ProcessAggregator _processAggregator;
        /// <summary>
        /// The getter throws instead of returning null, so using it before BeforeCustomInit fails
        /// with a message pointing at Awake.
        /// </summary>
        protected ProcessAggregator ProcessAggregator
        {
            get
            {
                if (_processAggregator == null)
                {
                    throw new ExceptionGUIManager(
                        $"{nameof(ProcessAggregator)} is NULL. Maybe you use Awake in -{GetType().Name}- type. Please use override CustomAwake");
                }

                return _processAggregator;
            }
        }

        [Inject]
        private IErrorHandler _errorHandler;

        [Inject]
        private ICoroutineManager _coroutineManager;

        private List<ITextLocalizer> _localizers;
        private SubscribeAggregator _subscribeAggregator;
        protected SubscribeAggregator SubscribeAggregator
        {
            get
            {
                if (_subscribeAggregator == null)
                {
                    throw new ExceptionGUIManager(
                        $"{nameof(SubscribeAggregator)} is NULL. Maybe you use Awake in -{GetType().Name}- type. Please use override CustomAwake");
                }

                return _subscribeAggregator;
            }
        }
        
        private List<INeedInjection> _injectionRequesters;

        protected GuiViewShooterBase()
        {
            OnUninit += HandleUninit;
        }

        /// <summary>
        /// Awake is not virtual. Subclasses hook in through CustomAwake, and at that point the
        /// aggregators do not exist yet.
        /// </summary>
        protected void Awake()
        {
            CustomAwake();
        }

        protected override void BeforeCustomInit()
        {
            base.BeforeCustomInit();
            if (_processAggregator == null)
            {
                _processAggregator = new ProcessAggregator(_errorHandler, _coroutineManager);
            }

            if (_subscribeAggregator == null)
            {
                _subscribeAggregator = new SubscribeAggregator();
            }

            if (_localizers == null)
            {
                // Passing true includes inactive children. The list is cached, so children added
                // after the first init are not picked up.
                _localizers = GetComponentsInChildren<ITextLocalizer>(true).ToList();
            }

            // Localization runs on every init, not just the first, so texts follow the current
            // language each time the view opens.
            foreach (var localizer in _localizers)
            {
                localizer.Localize(localizationManager);
            }

            if (_injectionRequesters == null)
            {
                _injectionRequesters = GetComponentsInChildren<INeedInjection>(true).ToList();
            }

            foreach (var injector in _injectionRequesters)
            {
                // Every requester is injected first, and its callback then runs after its own
                // injection.
                _guiFactory.Inject(injector);
                if (injector is IHaveInjectionCallback needInjection)
                {
                    needInjection.AfterInjection();
                }
            }
        }

        protected virtual void CustomAwake()
        {
        }

        private void HandleUninit()
        {
            _processAggregator.UnInit();
            _subscribeAggregator.Unsubscribe();
        }
    }
}

/*
 * Base for GUI controllers that report one "window_result" analytics event when they close.
 * CustomInit restarts a stopwatch. Clicks registered through Clicked, Button or TrackClick store
 * their id as the last clicked button, using a separate injected aggregator. CustomUninit removes
 * those listeners, then sends the window name, that last id and the whole seconds spent, and
 * flushes the client. Subclasses must call SetWindowName before uninit, and they can switch
 * reporting off with SetAnalyticsAvailable.
 */
using System.Diagnostics;
using JetBrains.Annotations;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Zenject;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    [PublicAPI]
    public abstract class GuiControllerWithAnalytics : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Reporting is on by default, and only SetAnalyticsAvailable(false) turns it off.
        /// </summary>
        private bool _isAnalyticsAvailable = true;

        [Inject]
        private readonly IAnalyticsClient _analyticsClient = null;

        [Inject]
        private readonly SubscribeAggregator _analyticsSubscribeAggregator = null;

        private static readonly ILog Log = LogManager.CreateLog<GuiControllerWithAnalytics>();
        
        /// <summary>
        /// Stays null until a tracked click or a SetLastClickButton call. The event is still sent
        /// with this value as its result.
        /// </summary>
        private string _lastClickedButton;
        private string _windowName;

        protected override void CustomInit()
        {
            base.CustomInit();
            _stopwatch.Restart();
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Click listeners are removed before reporting, so no late click can change the result
            // that is about to be sent.
            _analyticsSubscribeAggregator.Unsubscribe();
            TrackAnalytics();
        }

        private void TrackAnalytics()
        {
            if (!_isAnalyticsAvailable)
            {
                return;
            }

            // Without a window name the event is dropped and only an error is logged.
            if (_windowName.IsNullOrEmpty())
            {
                Log.Error($"User of {nameof(GuiControllerWithAnalytics)} ({GetType().Name}) didn't set window name. Call {nameof(SetWindowName)} before controller exiting. Analytic won't be sent!");
                return;
            }

            _stopwatch.Stop();
            // The value is truncated to whole seconds, so a window open for 59.9 s reports 59.
            var timeSpend = (int) _stopwatch.Elapsed.TotalSeconds;

            _analyticsClient.CreateEvent("window_result")
                .Set("window", _windowName)
                .Set("result", _lastClickedButton)
                .Set("time_spend", timeSpend)
                .Complete();
            _analyticsClient.Flush();
        }
        
        public void SetLastClickButton(string id)
        {
            _lastClickedButton = id;
        }
        
        protected void SetAnalyticsAvailable(bool isAvailable)
        {
            _isAnalyticsAvailable = isAvailable;
        }
        
        protected void SetWindowName(string name)
        {
            _windowName = name;
        }

        protected ModelComponentClicked Clicked(string id)
        {
            var buttonComponent = ViewModel.Clicked(id);
            // The button id doubles as the result name recorded for this button.
            TrackClick(buttonComponent.OnEvent, id);
            return buttonComponent;
        }

        protected GuiComponentButton Button(GuiControllersComponentContainer container, string id)
        {
            var component = container.Registry<GuiComponentButton>(id);
            TrackClick(component.OnClick, id);
            return component;
        }
        
        protected void TrackClick<TEventArgs>(GameEvent<TEventArgs> @event, string id) where TEventArgs : IEventArgs
        {
            // Listens through the analytics aggregator and not the controller's own one, so
            // CustomUninit can drop exactly these listeners.
            _analyticsSubscribeAggregator.ListenEvent(@event, () => _lastClickedButton = id);
        }
    }
}

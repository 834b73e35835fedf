/*
 * Startup step that asks the notification scheduler to reschedule its notifications, then moves
 * the pipeline on.
 */
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Notifications;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public sealed class InitializeNotificationsState : InitializeApplicationStateBase
    {
        /// <summary>
        /// Filled by Zenject field injection, not through the constructor, so these fields are
        /// unset while the constructor runs.
        /// </summary>
        [Inject]
        private readonly IPlayerManagerHighLevel _playerManagerHighLevel;
        [Inject]
        private readonly INotificationsScheduler _notificationsScheduler;

        public InitializeNotificationsState(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }

        protected override InitializationResolution Handle()
        {
            _notificationsScheduler.RescheduleNotifications();

            return InitializationResolution.GoToNextState;
        }
    }
}

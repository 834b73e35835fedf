/*
 * Sends a loading_step analytics event with the state's name when a state is entered and again
 * after it has exited, unless a subclass sets disableAnalytic.
 */
#nullable enable
using Talvitec.Analytics.Client;

namespace Talvitec.Jas.Client.SceneManagement
{
    public abstract class BaseStateWithAnalytics : BaseState
    {
        protected bool disableAnalytic;

        protected readonly IAnalyticsClient AnalyticsClient;

        protected BaseStateWithAnalytics(IAnalyticsClient analyticsClient)
        {
            AnalyticsClient = analyticsClient;
        }

        private const bool EnterToState = true;
        private const bool ExitFromState = false;

        /// <summary>
        /// Runs before CustomEnter, so the enter event precedes any work the subclass does on
        /// entry.
        /// </summary>
        protected override void BeforeCustomEnter()
        {
            base.BeforeCustomEnter();
            TrackLoadingStep(EnterToState);
        }

        protected override void PostCustomExit()
        {
            base.PostCustomExit();
            TrackLoadingStep(ExitFromState);
        }

        void TrackLoadingStep(bool isEnter)
        {
            if (disableAnalytic == false)
                AnalyticsClient.CreateEvent("loading_step").Set("step", StateName ?? "").Set("enter", isEnter).Complete();
        }
    }
}

/*
 * Matchmaking state used from the lobby. It names the lobby resource context for the base state
 * and returns to MainScreenState when exit is requested.
 */
using Talvitec.Analytics.Client;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class LobbyMatchMakingState : BaseMatchMakingState
    {
        protected override string ResourceContext => "lobbyResourcesContext";

        public LobbyMatchMakingState(ApplicationBlackboard blackboard, ILoadingState loadingState, IAnalyticsClient analyticsClient) 
            : base(blackboard, loadingState, analyticsClient)
        {
        }

        protected override void HandleExitRequested()
        {
            ChangeState<MainScreenState>();
        }
    }
}

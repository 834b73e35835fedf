/*
 * Battle matchmaking state. When a game is found it loads the matched map's scene and GameState
 * through LoadingState; on cancel it loads the lobby scene with the initialization loading screen
 * instead.
 */
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MatchMaking;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Meta.Model.Config;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class BattleMatchMakingState : BaseMatchMakingState
    {
        public BattleMatchMakingState(ApplicationBlackboard blackboard, ILoadingState loadingState, IAnalyticsClient analyticsClient) : base(blackboard, loadingState, analyticsClient)
        {
        }
        
        protected override string ResourceContext => "battleResourcesContext";

        protected override void CustomEnter()
        {
            base.CustomEnter();
            
            // Subscribed through Subscriber, which the base CustomExit unsubscribes.
            Subscriber.ListenEvent(OnBattleRedirect, HandleBattleRedirect);
        }

        protected override void HandleExitRequested()
        {
            LoadingState.Setup<LobbyState>("LobbyScene", GuiMap.LoadingScreens.InitializationLoadingScreen);
            ChangeState<LoadingState>();
        }

        private void HandleBattleRedirect(object sender, GameEventSimpleArg<string> args)
        {
            string map = args.Value;
            ViewDescription roomLoadingScreen = GuiMap.LoadingScreens.GetForScene(map);

            // GameRoomInfo.GameMode is already set here, because the base dispatches the redirect
            // only after writing it.
            LoadingState.Setup<GameState>(map, roomLoadingScreen, GameRoomInfo.GameMode);
            ChangeState<LoadingState>();
        }
    }
}

/*
 * Top-level working state that runs its own nested state machine of loading, lobby, matchmaking
 * and game states. On entry it builds and registers the four states, then chooses where loading
 * leads: a game started from the command line or from the editor, the tutorial when TryStart
 * prepares it, or else the lobby. Every path starts in LoadingState after it has been set up with
 * a target state and a scene. Leaving this state stops the nested machine and drops it.
 */
using System;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using UnityEngine.SceneManagement;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class WorkingApplicationState : BaseApplicationState
    {
        [Inject] private readonly IManagerPlayerSettings _playerSettings;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly ICoreTutorialController _tutorialController;

        private IFsm _fsm;

        public WorkingApplicationState( ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            InitializeFsm();
        }

        private void InitializeFsm()
        {
            _fsm = new Fsm();

            // A map from state type to instance that is handed to LoadingState; the later states
            // are added to this same instance after its constructor has run.
            var states = new System.Collections.Generic.Dictionary<Type, BaseApplicationState>();

            // Loading is registered first because the other three states take it in their
            // constructors.
            var loadingState = RegistryState(states, new LoadingState(Blackboard, states, AnalyticsClient));
            RegistryState(states, new LobbyState(Blackboard, loadingState, AnalyticsClient));
            var mmState = RegistryState(states, new BattleMatchMakingState(Blackboard, loadingState, AnalyticsClient));
            RegistryState(states, new GameState(Blackboard, mmState, loadingState, AnalyticsClient));
            
            // The command-line and editor starts take priority over the tutorial and the lobby,
            // and both load the scene held in GameRoomInfo.SceneName rather than a fixed one.
            if (StartGameWithCommandLine.Do(_playerManager))
            {
                loadingState.Setup<GameState>(GameRoomInfo.SceneName, GuiMap.LoadingScreens.InitializationLoadingScreen);
                _fsm.Start<LoadingState>();
                return;
            }

            if (StartFromEditor.Do(_playerManager, AnalyticsClient))
            {
                loadingState.Setup<GameState>(GameRoomInfo.SceneName, GuiMap.LoadingScreens.InitializationLoadingScreen);
                _fsm.Start<LoadingState>();
                return;
            }
            
            StartFirstState(loadingState);
        }

        private void StartFirstState( LoadingState loadingState)
        {
            var tutorial = TutorialStartService.TryStart(_playerManager, _playerSettings, _tutorialController);
            
            if (tutorial)
            {
	            // This literal must match the scene name that TutorialStartService writes to
	            // GameRoomInfo.SceneName.
	            loadingState.Setup<GameState>("BastionTutorial", GuiMap.LoadingScreens.GetForScene("BastionTutorial"));
            }
            else
            {
                loadingState.Setup<LobbyState>("LobbyScene", GuiMap.LoadingScreens.InitializationLoadingScreen);
            }
            _fsm.Start<LoadingState>();
        }

        protected override void CustomExit()
        {
            base.CustomExit();

            _fsm.Stop();
            _fsm = null;
        }

        private TState RegistryState<TState>( System.Collections.Generic.Dictionary<Type, BaseApplicationState> states, TState state) where TState : BaseApplicationState
        {
            // Dictionary.Add throws if the same state type is registered twice.
            states.Add(typeof(TState), state);
            // The state is built with new, so it is injected here, before the nested machine can
            // enter it.
            Blackboard.Application.Di.Inject(state);
            _fsm.RegistryState(state);

            return state;
        }
    }
}

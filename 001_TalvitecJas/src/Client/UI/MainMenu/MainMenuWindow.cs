/*
 * Drives a menu window that starts a game room from hand-picked settings. Awake sets the toggle
 * defaults, restores or generates a player name and builds one play button per battle scene. Init
 * must run after playerManager is assigned, because filling the drop-team list reads its config. A
 * play button click writes the server, room, name, toggles, drop team, scenarios and game mode
 * into the static GameRoomInfo. It then stores a matched game on the fake matchmaking service and
 * raises OnClickLoadScene.
 */
using System;
using System.Globalization;
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.MatchMaking;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Settings;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Client.UI.MainMenu
{
    public class MainMenuWindow : BaseWindow
    {
        public Dropdown serverAddress;
        public InputField playerIdField;
        public InputField roomIdField;
        public Dropdown gameMode;
        public Dropdown dropTeam;
        public Transform buttonsContainer;
        public Button buttonPrefab;
        public Button selectFactionButton;
        public TextMeshProUGUI localNetworkSimText;
        public TextMeshProUGUI pcControlsText;

        public Slider sensitivitySlider;
        public Text sensitivityText;
        
        /// <summary>
        /// Raised last in PlayGame, after GameRoomInfo and the fake matched game are filled in, so
        /// handlers can read them.
        /// </summary>
        public event Action OnClickLoadScene;
        
        /// <summary>
        /// Raised with the new value only for slider changes made through the UI listener, never
        /// for values pushed in by SetSensitivity.
        /// </summary>
        public event Action<float> OnChangeSensitivity;
        
        private bool _localNetworkSimulation;
        private bool _pcControls;

        private Maybe<Jas.Shared.Performance.PerformanceSettings> _trackPerformance;
        
        /// <summary>
        /// Must be set before Init and before any play button is clicked, since UpdateDropTeams and
        /// PlayGame both read PlayerState.Config.
        /// </summary>
        public IPlayerManagerHighLevel playerManager;

        /// <summary>
        /// Listeners are detached while the value is set, so a programmatic update does not echo
        /// back through OnChangeSensitivity. The label is rounded to one decimal in invariant
        /// culture, so 1.27 shows as "1.3".
        /// </summary>
        public void SetSensitivity(float value)
        {
            sensitivitySlider.onValueChanged.RemoveAllListeners();
            sensitivityText.text = Math.Round(value, 1).ToString(CultureInfo.InvariantCulture);
            sensitivitySlider.value = value;
            sensitivitySlider.onValueChanged.AddListener(HandleChangeSensitivity);
        }
        
        public void Init()
        {
            UpdateDropTeams();
        }

        /// <summary>
        /// Does nothing while the room id field is empty or only whitespace, so nothing in
        /// GameRoomInfo changes.
        /// </summary>
        private void PlayGame(string sceneName)
        {
            if (string.IsNullOrWhiteSpace(roomIdField.text))
            {
                return;
            }
            
            var serverName = serverAddress.options[serverAddress.value].text;
            
            if (serverName == "localhost" )
            {
                GameRoomInfo.ServerAddress = "127.0.0.1";
                GameRoomInfo.ServerPort = 9050;
            }
            else
            {
                if (!TestEnvironment.Services.TryGetValue(serverName, out var server))
                    throw new JasException("Unknown test environment: " + serverName);
                
                GameRoomInfo.ServerAddress = server.GameServer.Address;
                GameRoomInfo.ServerPort = server.GameServer.Port;
            }
            
            var config = playerManager.PlayerState.Config;
            
            GameRoomInfo.RoomId = roomIdField.text;
            GameRoomInfo.PlayerName = GetPlayerName();
            // The local network simulation runs the room in-process with generated bots; off is the
            // enum's zero value, a real server.
            GameRoomInfo.LocalNetworkSimulation = _localNetworkSimulation ? Shared.CoreGameplay.Ecs.Features.Simulation.SimulationKind.WithGeneratedBots : 0;
            GameRoomInfo.PcControls = _pcControls;
            GameRoomInfo.TrackPerformance = _trackPerformance;
            GameRoomInfo.SceneName = sceneName;
            // The selected drop-team name is turned into a "DropTeams/<name>" path and combined
            // with the player config.
            GameRoomInfo.DropTeam = StartDropTeam.Create(config.Value, GetSelectedDropTeam());
            GameRoomInfo.Scenarios = GetSceneScenarios(sceneName);
            GameRoomInfo.GameMode = GetGameMode();
            
            UpdatePlayerName();
            
            // Must come after the GameRoomInfo assignments, because the matched game is built from
            // the room id, server and scene stored there.
            SetupFakeMatchmaking();
            
            OnClickLoadScene?.Invoke();
        }
        
        private void UpdatePlayerName()
        {
            var manager = new ManagerPlayerSettings();
            manager.NickName = GetPlayerName();
        }

        /// <summary>
        /// The matched game always uses TeamDeathMatch and an empty bundle snapshot, whatever mode
        /// is selected in the dropdown.
        /// </summary>
        private static void SetupFakeMatchmaking()
        {
            FakeMatchMakingService.Instance.matchedGame = new MatchedGame(
                new GameId(GameRoomInfo.RoomId),
                new Talvitec.Meta.Engine.Core.Commons.GameServer(GameRoomInfo.ServerAddress,GameRoomInfo.ServerPort),
                GameMode.TeamDeathMatch,
                GameData.Readonly(Talvitec.Meta.Engine.Core.Engine.Model.BundleSnapshot.Empty),
                GameRoomInfo.SceneName);
        }

        private string GetPlayerName()
        {
            // Falls back to a generated name whenever the field is blank.
            return string.IsNullOrWhiteSpace(playerIdField.text) ? GeneratePlayerName() : playerIdField.text;
        }

        private static GameObject GetSceneScenarios(string sceneName)
        {
            return ScenarioUtils.GetSceneScenarios(sceneName, GameSettings.Instance.GetCurrentEnvironment());
        }

        /// <summary>
        /// Maps the dropdown label to a mode by exact text match. Any label outside the three
        /// listed throws a JasException.
        /// </summary>
        private GameMode GetGameMode()
        {
            var gameMode = this.gameMode.options[this.gameMode.value].text;

            return gameMode switch
            {
                "Team Death Match" => GameMode.TeamDeathMatch,
                "Free For All" => GameMode.FreeForAll,
                "Beacon Rush" => GameMode.BeaconRush,
                _ => throw new JasException("Unexpected game mode: " + gameMode)
            };
        }

        /// <summary>
        /// Defaults are local network simulation off and PC controls on. The player field keeps the
        /// name from a previous GameRoomInfo when there is one.
        /// </summary>
        private void Awake()
        {
            var gameEnvironment = GameSettings.Instance.GetCurrentEnvironment();
            _trackPerformance = gameEnvironment.PerformanceSettings;
            _localNetworkSimulation = false;
            _pcControls = true;
            playerIdField.text = string.IsNullOrWhiteSpace(GameRoomInfo.PlayerName) ? GeneratePlayerName() : GameRoomInfo.PlayerName;
            CreatePlayButtons();
            UpdateLocalNetworkSimText();
            UpdatePCControlsText();
            sensitivitySlider.onValueChanged.AddListener(HandleChangeSensitivity);
        }

        private void HandleChangeSensitivity(float arg)
        {
            OnChangeSensitivity?.Invoke(arg);
        }

        private void UpdateLocalNetworkSimText()
        {
            localNetworkSimText.text = "Local Network Sim: " + (_localNetworkSimulation ? "ON" : "OFF");
        }

        private void UpdatePCControlsText()
        {
            pcControlsText.text = "PC Controls: " + (_pcControls ? "ON" : "OFF");
        }

        /// <summary>
        /// Clones the button prefab once per battle scene. currentSceneName is declared inside the
        /// loop, so each click handler captures its own scene name.
        /// </summary>
        private void CreatePlayButtons()
        {
            var scenesSettings = SceneListSettings.Load();
            var scenesBattleCount = scenesSettings.battleSceneList.Count();
            for (int i = 0; i < scenesBattleCount; i++)
            {
                var currentSceneName = scenesSettings.battleSceneList[i].name;

                var buttonObj = Instantiate(buttonPrefab, buttonsContainer);
                buttonObj.onClick.AddListener(() => PlayGame(currentSceneName));
                buttonObj.gameObject.name += currentSceneName;
                buttonObj.GetComponentInChildren<TextMeshProUGUI>().text = currentSceneName;
                buttonObj.gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// Builds "Player " plus 5 characters picked from Alphabet.Chars by a random index modulo
        /// Alphabet.Size. Random.Next is never negative, so Math.Abs leaves it unchanged. A new
        /// Random is created on every call.
        /// </summary>
        private string GeneratePlayerName()
        {
            const string prefixName = "Player ";
            const int length = 5;

            var result = prefixName;
            var random = new System.Random();
            
            for (int i = 0; i < length; i++)
            {
                var randomSymbol = Alphabet.Chars[Math.Abs(random.Next()) % Alphabet.Size];
                result += randomSymbol;
            }
            
            return result;
        }

        /// <summary>
        /// Bound from the UI; it only flips the flag and relabels, and the value takes effect at
        /// the next PlayGame.
        /// </summary>
        public void OnButtonLocalNetworkSimClicked()
        {
            _localNetworkSimulation = !_localNetworkSimulation;
            
            UpdateLocalNetworkSimText();
        }

        public void OnButtonPCControlsClicked()
        {
            _pcControls = !_pcControls;
            
            UpdatePCControlsText();
        }
        
        /// <summary>
        /// Refills the options from the keys of PredefinedDropTeams and selects index 0. If that
        /// dictionary is empty, options[0] throws.
        /// </summary>
        private void UpdateDropTeams()
        {
            dropTeam.options.Clear();
            dropTeam.options.AddRange(playerManager.PlayerState.Config.Value.PredefinedDropTeams.Keys.Select(name => new Dropdown.OptionData(name)));

            var defaultIndex = 0;
            dropTeam.captionText.text = dropTeam.options[defaultIndex].text;
            dropTeam.value = defaultIndex;
        }

        /// <summary>
        /// For example, a selected option "Alpha" yields "DropTeams/Alpha".
        /// </summary>
        private string GetSelectedDropTeam()
        {
            var selectedDropTeam = dropTeam.options[dropTeam.value].text;
            return "DropTeams/" + selectedDropTeam;
        }
    }
}

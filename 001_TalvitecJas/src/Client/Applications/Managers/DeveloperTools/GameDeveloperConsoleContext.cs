/*
 * Registers the in-match developer console commands, most prefixed "Game.": bot spawning, match
 * end, time scale, an FPS benchmark, a test explosion, network on/off toggles and, in tutorial
 * mode only, a tutorial finish. GameDevelopersContextInitializer builds it with its services and
 * activates it, and Deactivate on the base class later removes the commands. The commands read and
 * write the shared ECS Contexts (server, client and input). Bots are spawned through IBotManager
 * after their presets are loaded from the battle resource context. Match changes are sent as RPCs
 * or end-game calls.
 */
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools.Connection;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools.DeveloperConsole;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.GUI.System;
using Services.ResourcesStorageService;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.Network.Messages;
using Tayx.Graphy;
using UnityEngine;
using UnityEngine.Diagnostics;
using Object = UnityEngine.Object;
using Utils = Tayx.Graphy.Utils.G_Singleton<Tayx.Graphy.GraphyManager>;
using Entitas;
using Talvitec.Jas.Client.TA.Benchmarks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Commons;
using Opencoding.CommandHandlerSystem;
using System.Linq;
namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools {
    public class GameDeveloperConsoleContext : DeveloperConsoleContextBase {
        private const string Prefix = "Game.";

        /// <summary>
        /// Not assigned in this class; MakeExplosion passes its current value to the AoE hit
        /// resolver.
        /// </summary>
        public static HitScansService HitScansService;

        #region injects

        private readonly IPlayerActorReceiver _playerActorReceiver;
        private readonly IBotManager _botManager;
        private readonly IFinishGameService _finishGameService;
        private readonly GameDeveloperConnection _connection;
        public readonly ICoroutineManager CoroutineManager;
        private readonly IResourceContextManager _resourceContextManager;
        private readonly IGuiManager _guiManager;
        public readonly Contexts Contexts;

        #endregion

        /// <summary>
        /// Name of the resource context that bot presets and character prefabs are loaded from and
        /// released back to.
        /// </summary>
        private string ResourcesContextName => "battleResourcesContext";

        #region api
        public GameDeveloperConsoleContext(
            IPlayerActorReceiver playerActorReceiver,
            IBotManager botManager,
            IFinishGameService finishGameService,
            ICoroutineManager coroutineManager,
            IResourceContextManager resourceContextManager,
            IGuiManager guiManager,
            GameDeveloperConnection connection,
            Contexts contexts) {
              
            _finishGameService = finishGameService;
            _playerActorReceiver = playerActorReceiver;
            _botManager = botManager;
            _connection = connection;
            CoroutineManager = coroutineManager;
            Contexts = contexts;
            _resourceContextManager = resourceContextManager;
            _guiManager = guiManager;
        }

        #endregion

        public override void Activate() {
            RegistryCommand<string>($"{Prefix}Exception", "Throw test exception", ThrowExceptionCommand);
            RegistryCommand($"{Prefix}ToMainMenu", "Load main menu scene", ToMainMenuCommand);
            RegistryCommand<string, int, Vector3>($"{Prefix}Bot.Create", "Create simple bot at position", CreateBotCommand);
            RegistryCommand<string, Union>($"{Prefix}Bot.CreateNear", "Create simple bot near player", CreateNearBotCommand);
            RegistryCommand<bool>($"{Prefix}Fps", "Show FPS, Memory, etc", ActivateFPS);
            RegistryCommand<float>($"{Prefix}TimeScale", "Sets time scale", SetTimeScale);
            RegistryCommand($"{Prefix}MakeExplosion", "Make explosion near local player", MakeExplosion);

            // These prebuilt command objects register themselves on this context through
            // RegisterIn.
            Registry(KillSelfCommand.Instance);
            Registry(DestroyAllBotsCommand.Instance);
            Registry(ReduceHealthCommand.Instance);
            Registry(EndGameCommand.Instance);
            // win, lose and draw are unprefixed shortcuts that end the match with a fixed
            // MatchResult through EndGameCommand.
            RegistryCommand("win", "Win match instantly", () => {
                EndGameCommand.Instance.ExecuteCommand(Contexts, MatchResult.Win);
            });
            RegistryCommand("lose", "Lose match instantly", () => {
                EndGameCommand.Instance.ExecuteCommand(Contexts, MatchResult.Defeat);
            });
            RegistryCommand("draw", "Draw match instantly", () => {
                EndGameCommand.Instance.ExecuteCommand(Contexts, MatchResult.Draw);
            });
            Registry(new DisableGameNetworkActivityDeveloperConsoleCommand(_connection));
            Registry(new EnableGameNetworkActivityDeveloperConsoleCommand(_connection));

            RegistryCommand<bool>($"{Prefix}ZOCRoundEnd", "end current contest zone round, true - win, false - lose", EndZocRound);

            // GameRoomInfo.GameMode is read only here, so the tutorial cheat exists only if the
            // mode was Tutorial at activation.
            if(GameRoomInfo.GameMode == GameMode.Tutorial) {
                RegistryTutorCheats();
            }
        }

        private void SetTimeScale(float scale) {
            TimeScale.Value = scale;
        }

        private void RegistryTutorCheats() {
            RegistryCommand("Tutor.Finish", "Complete tutorial now", CompleteTutorial);
        }

        private void Registry(GameDeveloperConsoleCommand command) {
            command.RegisterIn(this);
        }

        private void Registry<TArg>(GameDeveloperConsoleCommand<TArg> command) {
            command.RegisterIn(this);
        }

        private void ThrowExceptionCommand(string message) {
            throw new System.Exception(message);
        }
        
        private void ToMainMenuCommand() {
            _finishGameService.Exit();
        }
        
        /// <summary>
        /// The raw team number is wrapped in Team unchanged, so 2 gives new Team(2).
        /// </summary>
        private void CreateBotCommand(string presetId, int team, Vector3 position) {
            CreateBotRequest(presetId, new Team(team), position);
        }

        /// <summary>
        /// Spawns a bot of the given preset in front of the local player: on the player's team for
        /// a non-Enemy union, or on the next team id for Enemy. Returns without effect when the
        /// local actor has no server entity or no spawned character yet.
        /// </summary>
        private void CreateNearBotCommand(string presetId, Union union) {
            var localPlayerEntity = Contexts.server.GetEntityWithActor(_playerActorReceiver.ActorId);
            if(localPlayerEntity == null) {
                return;
            }

            if(!localPlayerEntity.hasSpawnedCharacter) {
                return;
            }

            Team team = localPlayerEntity.team.value;
            var botClient = Contexts.client.GetEntityWithEntityIdentity(localPlayerEntity.spawnedCharacter.CharacterId);
            int botTeamID = team.Id;
            // An enemy bot gets the team id plus one, so a player on team 1 gets an enemy bot on
            // team 2.
            if(union == Union.Enemy) {
                botTeamID++;
            }

            Transform clientCameraTransform = Contexts.client.camera.Camera.Camera.transform;

            // First casts a 500-unit line along the camera's view and spawns where it hits.
            if(Physics.Linecast(clientCameraTransform.position, clientCameraTransform.position + clientCameraTransform.forward * 500, out RaycastHit hit)) {
                CreateBotRequest(presetId, new Team(botTeamID), hit.point);
                return;
            }

            Transform botTransform = ((MonoBehaviour)botClient.view.Controller).transform;
            // Otherwise casts straight down over 100 units from a point 20 units ahead of the
            // character and 50 units up, so ground within 50 units above or below that spot is
            // found.
            var linecastStartPos = botTransform.position + botTransform.forward * 20 + Vector3.up * 50;
            if(Physics.Linecast(linecastStartPos, linecastStartPos + Vector3.down * 100, out RaycastHit hit2)) {
                CreateBotRequest(presetId, new Team(botTeamID), hit2.point);
            }
            else {
                CreateBotRequest(presetId, new Team(botTeamID), hit.point);
            }
        }

        /// <summary>
        /// Loads the drop-team preset by id and the character prefab it names, then measures the
        /// prefab's renderers. It asks IBotManager for a bot raised by the measured height;
        /// renderers spanning y 0 to 1.8 raise it by 1.8. Both asset holders are released after the
        /// request.
        /// </summary>
        private void CreateBotRequest(string presetId, Team team, Vector3 position) {
            var dropTeamPreset = _resourceContextManager.GetAsset<GameObject>(ResourcesPathUtils.MakeBotPresetsPath(presetId), ResourcesContextName);
            var characterPreset = dropTeamPreset.Value.GetComponent<DropTeamMember>();
            var characterResource = _resourceContextManager.GetAsset<GameObject>(ResourcesPathUtils.MakeCharacterPath(characterPreset.character.name), ResourcesContextName);
            var rendererComponents = characterResource.Value.GetComponentsInChildren<Renderer>();
            // The box starts at zero size at the origin, so it always contains the origin as well
            // as every renderer.
            var characterBounds = new Bounds(Vector3.zero, Vector3.zero);
            foreach(var renderer in rendererComponents) {
                characterBounds.Encapsulate(renderer.bounds);
            }
            _botManager.RequestNewBot(characterPreset.GetData(), team, position + Vector3.up*characterBounds.size.y, "");
            _resourceContextManager.ReleaseAssetHolder(dropTeamPreset);
            _resourceContextManager.ReleaseAssetHolder(characterResource);
        }

        /// <summary>
        /// true initializes SceneBenchmark's instance; false calls its static Deinit.
        /// </summary>
        private void ActivateFPS(bool state) {
            if(state) {
                SceneBenchmark.Instance.Init();
            }
            else {
                SceneBenchmark.Deinit();
            }
        }

        /// <summary>
        /// Resolves an area hit centred 5 units along world forward (+Z) from the local player and
        /// 0.1 units above that point. The hit is attributed to the first other client entity that
        /// has both EntityIdentity and OwnerId. First throws when no such entity exists, and the
        /// damage values are fixed.
        /// </summary>
        private void MakeExplosion()
        {
            var localPlayerEntity = CharacterUtils.GetLocalPlayerClientEntity(Contexts);
            var explosionPosition = localPlayerEntity.position.value + Vector3.forward*5;
            var enemyCharacterView = Contexts.client
                .GetGroup(ClientMatcher.AllOf(ClientMatcher.EntityIdentity, ClientMatcher.OwnerId)).GetEntities()
                .First(e => e.entityIdentity.value != localPlayerEntity.entityIdentity.value);
            var damageInfo = new AoeDamageInfo(enemyCharacterView.entityIdentity.value, explosionPosition+Vector3.up*0.1f, Vector3.up, 0u, 1500u, 20f);
            ScheduleAoeHitResolver.Instance.ResolveHits(Contexts, HitScansService, Maybe<ClientEntity>.None, damageInfo, false);
        }

        /// <summary>
        /// Only raises the tutorial-finish request flag on the input context.
        /// </summary>
        private void CompleteTutorial() {
            Contexts.input.isTutorialFinishRequest = true;
        }

        /// <summary>
        /// Sends a CheatEndZocRound RPC that names the winner: the local player's team when true,
        /// otherwise the team TeamUtils returns as its enemy.
        /// </summary>
        private void EndZocRound(bool isPlayerWin) {
            CcgActorId localPlayerActorID = Contexts.client.localPlayer.Id;
            var localPlayer = Contexts.server.GetEntityWithActor(localPlayerActorID);
            Team localPlayerTeam = localPlayer.team.value;
            CheatEndZocRound cheatEndZocRound = CheatEndZocRound.Get();
            cheatEndZocRound.WinnerTeam = isPlayerWin ? localPlayerTeam.Id : TeamUtils.GetEnemyTeam(localPlayerTeam).Id;
            Rpc.ScheduleRpcCall(Contexts, cheatEndZocRound);
        }
    }
}

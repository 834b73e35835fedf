using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Opencoding.Console;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.Utils;
using TalvitecJas.Tests.Battle;
using TalvitecJas.Tests.Lobby;
using UnityEngine;
using Xunit;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace TalvitecJas.Tests.Client
{
    [Collection("Unity engine state")]
    public class InProcBattleTests
    {
        /// <summary>A private field of one of the program's objects.</summary>
        private static object Field(object owner, string name) =>
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(owner);

        /// <summary>
        /// A new player's first battle, from the lobby's battle button through the loading to the spawn screen, whose
        /// spawn button the player presses; the client's contexts as the battle's console context holds them, and the
        /// room's as the in-process connection that GameContainer made holds its room. inLobby runs on the lobby main screen.
        /// </summary>
        internal static async Task<(LobbyApp, Contexts Client, Contexts Room)> SpawnInFirstBattle(Func<LobbyApp, Task> inLobby = null)
        {
            var app = await LobbyApp.StartToLobby();
            if (inLobby != null)
                await inLobby(app);
            app.Click("GuiMainScreen_Mobile(Clone)", "buttonReady");
            await app.Frames(() => GameObject.Find("GuiSpawnScreen_Mobile(Clone)")?.transform.Find("buttonSpawn") is { gameObject.activeInHierarchy: true });
            app.Click("GuiSpawnScreen_Mobile(Clone)", "buttonSpawn");
            var console = app.Di.Resolve<IManagerDevelopersConsole>();
            var game = ((System.Collections.IEnumerable)Field(console, "_contexts")).OfType<GameDeveloperConsoleContext>().Single();
            var room = (Contexts)Field(Field(Field(Field(game, "_connection"), "_connection"), "_room"), "_contexts");
            return (app, game.Contexts, room);
        }

        /// <summary>
        /// The player's actor is online in the client's contexts once spawned; the joystick and the fire button,
        /// touched as the player touches them, move and fire the room's actor; a bot the console asks for spawns in the room
        /// and fights: facing the player, its shots hit and count as its damage.
        /// </summary>
        [Fact]
        public async Task SpawnedPlayersHudInputReachesTheRoomAndTheConsoleSpawnsABot()
        {
            var (app, client, room) = await SpawnInFirstBattle();
            using var _ = app;
            var onServer = room.server.GetEntityWithSrvPlayerIdentity(new PlayerId(app.PlayerManager.PlayerState.Id.Value));
            await app.Frames(() => client.server.GetEntityWithActor(onServer.actor.ActorId) is { hasSpawnedCharacter: true });
            Assert.True(client.server.GetEntityWithActor(onServer.actor.ActorId).isOnline);
            Assert.Equal(app.PlayerManager.PlayerState.Name, onServer.playerName.name);
            Assert.Contains(client.server.GetEntities(), e => e.isDropTeam);

            app.Drag("GuiMobileInputScreen(Clone)", "joystick", new Vector2(0, 50));
            app.Drag("GuiWeaponGroupPanel(Clone)", "fireButton", Vector2.zero);
            await app.Frames(() => onServer.hasInput && onServer.input.TriggerPressed && onServer.input.MoveDirection != Vector2.zero);
            app.Drag("GuiMobileInputScreen(Clone)", "joystick");
            app.Drag("GuiWeaponGroupPanel(Clone)", "fireButton");

            int Bots() => room.server.GetEntities().Count(e => e.hasActor && e.hasBot);
            var bots = Bots();
            Assert.True(DebugConsole.TypeLine("Game.Bot.CreateNear 1 Enemy"));
            await app.Frames(() => Bots() > bots);
            // The console's bot takes a controller as the drop team's bots do.
            var bot = room.server.GetEntities().Where(e => e.hasActor && e.hasBot).OrderBy(e => e.actor.ActorId.Value).Last();
            await app.Frames(() => client.client.GetEntityWithEntityIdentity(bot.spawnedCharacter.CharacterId) is { hasAiBehaviour: true });
            await app.Frames(() => bot.totalDamageStatistic.total > 0);
        }

        /// <summary>
        /// The joystick pulled back (a little to the side) drives the vehicle in reverse: its body turns only as far as
        /// lines its back up with the way it goes, and does not turn around.
        /// </summary>
        [Fact]
        public async Task JoystickPulledBackDrivesTheVehicleInReverse()
        {
            var (app, client, room) = await SpawnInFirstBattle();
            using var _ = app;
            var onServer = room.server.GetEntityWithSrvPlayerIdentity(new PlayerId(app.PlayerManager.PlayerState.Id.Value));
            await app.Frames(() => client.server.GetEntityWithActor(onServer.actor.ActorId) is { hasSpawnedCharacter: true });
            var character = client.client.GetEntityWithEntityIdentity(client.server.GetEntityWithActor(onServer.actor.ActorId).spawnedCharacter.CharacterId);
            await app.Frames(() => character is { hasSight: true, hasBodyRotation: true });
            var forward = character.bodyRotation.value * Vector3.forward;
            var start = character.position.value;

            app.Drag("GuiMobileInputScreen(Clone)", "joystick", new Vector2(20, -50));
            // The character stands a while after its spawn: the 150 frames count from its first step.
            await app.Frames(() => character.position.value != start);
            var end = Time.frameCount + 150;
            await app.Frames(() => Time.frameCount >= end);
            app.Drag("GuiMobileInputScreen(Clone)", "joystick");

            Assert.InRange(Vector3.Angle(forward, character.bodyRotation.value * Vector3.forward), 5f, 45f);
        }

        /// <summary>
        /// With another faction's drop team: Hermit's character, chosen on the main screen, spawns with the battle view
        /// its config's asset names, and the HUD's HP bar shows its health as the room keeps it.
        /// </summary>
        [Fact]
        public async Task AnotherFactionsDropTeamSpawnsWithItsViewAndHud()
        {
            var (app, client, _) = await SpawnInFirstBattle(async lobby =>
            {
                lobby.Click("selectedDropTeamVariant", "button");
                await lobby.Frames(() => GameObject.Find("GuiDropTeamSelectionDialog_Mobile(Clone)") != null);
                // The current faction's team is listed last, so the first is Hermit's.
                lobby.Click("GuiDropTeamSelectionDialog_Mobile(Clone)", "dropTeamItems/GuiDropTeamSelectionDialog_Mobile_Variant(Clone)/button");
                await lobby.Frames(() => GameObject.Find("GuiDropTeamSelectionDialog_Mobile(Clone)") == null);
            });
            using var _ = app;
            ServerEntity Actor() => client.server.GetEntityWithActor(client.client.localPlayer.Id);
            await app.Frames(() => Actor() is { hasSpawnedCharacter: true } actor
                                   && client.client.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId) is { hasView: true });

            var character = client.server.GetEntityWithEntityIdentity(Actor().spawnedCharacter.CharacterId);
            Assert.Equal("hermit_assault", character.character.id.Value);
            var hpText = GameObject.Find("GuiHpBarsPanel(Clone)").transform.Find("hpBar/hpText").GetComponent<TMPro.TMP_Text>();
            await app.Frames(() => hpText.text == character.health.value.ToString());
        }

        /// <summary>
        /// Under a slow: a speed factor of one half on the player's character, as the room puts it on, caps the
        /// speed the joystick drives it to at half its top speed, not a quarter.
        /// </summary>
        [Fact]
        public async Task SlowedCharacterRunsAtItsFactorOfTheTopSpeed()
        {
            var (app, client, room) = await SpawnInFirstBattle();
            using var _ = app;
            var onServer = room.server.GetEntityWithSrvPlayerIdentity(new PlayerId(app.PlayerManager.PlayerState.Id.Value));
            await app.Frames(() => client.server.GetEntityWithActor(onServer.actor.ActorId) is { hasSpawnedCharacter: true });
            var characterId = onServer.spawnedCharacter.CharacterId;
            room.server.GetEntityWithEntityIdentity(characterId).isInvulnerable = true;
            room.server.AddSpeedFactor(characterId, characterId, 0.5f);
            var character = client.client.GetEntityWithEntityIdentity(characterId);

            app.Drag("GuiMobileInputScreen(Clone)", "joystick", new Vector2(0, 50));
            await app.Frames(() => character.hasMaxLateralSpeed && character.hasVelocity
                && character.velocity.value.ToLateral().magnitude > character.maxLateralSpeed.Value * 0.45f);
            app.Drag("GuiMobileInputScreen(Clone)", "joystick");
        }

        /// <summary>
        /// After the player's character dies the leave dialog opens by itself; its leave button sends the leave
        /// request, which the room takes: with no player left in it, the room ends the game, and the client goes back
        /// to the lobby main screen.
        /// </summary>
        [Fact]
        public async Task LeaveAfterDeathEndsTheRoomsGameAndLeadsToTheLobby()
        {
            var (app, _, room) = await SpawnInFirstBattle();
            using var _ = app;
            // The HUD's controls show once the character is in the battle.
            await app.Frames(() => GameObject.Find("GuiMobileInputScreen(Clone)") != null);

            Assert.True(DebugConsole.TypeLine("Game.Kill.Self"));
            await app.Frames(() => GameObject.Find("GuiLeaveNormalDialog(Clone)") != null);
            app.Click("GuiLeaveNormalDialog(Clone)", "button1");
            await app.Frames(() => room.server.gameEntity.hasTeamsGameFinish);
            await app.Frames(() => GameObject.Find("GuiMainScreen_Mobile(Clone)") != null);
        }

        /// <summary>
        /// The first battle shows the tutorial's tasks screen; left by the leave button and its dialog's leave
        /// button, the battle closes it, and the lobby main screen shows without it.
        /// </summary>
        [Fact]
        public async Task LeftBattleClosesItsTutorialTasksScreen()
        {
            var (app, _, _) = await SpawnInFirstBattle();
            using var _ = app;
            await app.Frames(() => GameObject.Find("GuiTutorialTasksScreen_Mobile(Clone)") != null && GameObject.Find("GuiCommonControlScreen(Clone)") != null);

            app.Click("GuiCommonControlScreen(Clone)", "leaveButton");
            await app.Frames(() => GameObject.Find("GuiLeaveWarningDialog(Clone)") != null);
            app.Click("GuiLeaveWarningDialog(Clone)", "button1");
            await app.Frames(() => GameObject.Find("GuiMainScreen_Mobile(Clone)") != null);

            Assert.Null(GameObject.Find("GuiTutorialTasksScreen_Mobile(Clone)"));
        }

        /// <summary>
        /// With time run fast from the console, the first battle ends by time, its result is saved on the meta
        /// server, the results screen shows and its button leads back to the lobby main screen.
        /// </summary>
        [Fact]
        public async Task FirstBattleEndsByTimeSavesItsResultAndShowsTheResults()
        {
            var (app, client, room) = await SpawnInFirstBattle();
            using var _ = app;
            RoomTests.SavedGameResult.Last = null;
            try
            {
                Assert.True(DebugConsole.TypeLine("Game.TimeScale 50"));
                await app.Frames(() => GameObject.Find("GuiMatchResultsScreen_Mobile(Clone)") != null);
            }
            finally
            {
                TimeScale.Value = 1f;
            }

            Assert.Equal(GameStates.EndBattle, client.server.gameEntity.gameState.state);
            Assert.Equal(app.PlayerManager.PlayerState.Id.Value, RoomTests.SavedGameResult.Last?.GameStatistics.Single().playerId);
            // The next tab is the scoreboard, whose own team's table has the player's row.
            app.Click("GuiMatchResultsScreen_Mobile(Clone)", "buttonNextTab");
            Assert.True(GameObject.Find("GuiMatchResultsScreen_Mobile(Clone)").transform.Find("scoreboard/myTeam/GuiMatchResultsPlayerStats(Clone)")?.gameObject.activeInHierarchy);
            app.Click("GuiMatchResultsScreen_Mobile(Clone)", "buttonToLobby");
            // The reward of each daily quest that the battle completed (when the bag drew one) shows first and is claimed.
            GameObject claimed = null;
            await app.Frames(() =>
            {
                if (GameObject.Find("GuiPopUp_Rewards(Clone)") is { } rewards && rewards != claimed)
                    app.Click((claimed = rewards).name, "claimButton");
                return GameObject.Find("GuiMainScreen_Mobile(Clone)") != null;
            });
        }

        /// <summary>
        /// At the battle's end the player's control goes off: the controlled-character role is left
        /// once and not entered again while the character still stands.
        /// </summary>
        [Fact]
        public void ControlledCharacterRoleStaysOffOnceControlEnds()
        {
            var contexts = new Contexts();
            var player = CcgActorId.ValueOf(1);
            var local = contexts.client.SetLocalPlayer(player);
            var actor = contexts.server.CreateEntity();
            actor.AddActor(player);
            actor.AddSpawnedCharacter(CcgEntityId.ValueOf(10u));
            var roles = new ControlledCharacterClientRoleSystem(contexts, player);
            local.isPlayerControlRole = true;
            roles.Execute();
            Assert.True(local.isControlledCharacterStateRole);

            local.isPlayerControlRole = false;
            roles.Execute();
            roles.Execute();

            Assert.False(local.isControlledCharacterStateRole);
        }

        /// <summary>
        /// With PC controls (a battle without the environment's overridePcControls, as the direct start's): the
        /// camera takes the PC settings and watches the character, whose aim it is, no mobile input screen shows, the
        /// mouse turns the view, and the held W key and left mouse button, as the player holds them, drive and fire the
        /// room's actor.
        /// </summary>
        [Fact]
        public async Task PcControlsTakeTheCameraSettingsAndHeldKeysDriveAndFire()
        {
            var environment = GameSettings.Instance.GetCurrentEnvironment();
            environment.overridePcControls = false;
            try
            {
                var (app, client, room) = await SpawnInFirstBattle();
                using var _ = app;
                var onServer = room.server.GetEntityWithSrvPlayerIdentity(new PlayerId(app.PlayerManager.PlayerState.Id.Value));
                await app.Frames(() => client.server.GetEntityWithActor(onServer.actor.ActorId) is { hasSpawnedCharacter: true });
                Assert.Null(GameObject.Find("GuiMobileInputScreen(Clone)"));
                Assert.Equal(3f, ((CameraEnvironment)Field(client.client.camera.Camera, "cameraEnvironment")).Model.SensitivityHorizontal);
                var camera = client.client.camera.Camera.Camera.transform;
                await app.Frames(() => client.client.GetEntityWithEntityIdentity(client.server.GetEntityWithActor(onServer.actor.ActorId).spawnedCharacter.CharacterId) is { hasSight: true } character
                                       && character.sight.transform == camera);
                var yaw = camera.eulerAngles.y;
                Input.MoveMouse(new Vector2(100f, 0f));
                await app.Frames(() => Mathf.Abs(Mathf.DeltaAngle(camera.eulerAngles.y, yaw)) > 20f);

                Input.SetKey(KeyCode.W, true);
                Input.SetKey(KeyCode.Mouse0, true);
                try
                {
                    await app.Frames(() => onServer.hasInput && onServer.input.TriggerPressed && onServer.input.MoveDirection.y > 0);
                }
                finally
                {
                    Input.SetKey(KeyCode.W, false);
                    Input.SetKey(KeyCode.Mouse0, false);
                }
            }
            finally
            {
                environment.overridePcControls = true;
            }
        }
    }
}

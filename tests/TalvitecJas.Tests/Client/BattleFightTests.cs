using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Opencoding.Console;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TalvitecJas.Tests.Client
{
    [Collection("Unity engine state")]
    public class BattleFightTests
    {
        /// <summary>
        /// In the first battle the bots of each team hurt the other team's characters, the HUD's HP bar
        /// shows the player's health as the room keeps it, and its target widget the health of the enemy in sight.
        /// </summary>
        [Fact]
        public async Task BotsOfBothTeamsHurtTheirEnemiesAndTheHudShowsThePlayersHealth()
        {
            var (app, client, room) = await InProcBattleTests.SpawnInFirstBattle();
            using var _ = app;
            bool Hurt(Team team) => room.server.GetEntities().Any(e => e.hasCharacter && e.hasMaxHealth && e.team.value == team && e.health.value < e.maxHealth.value);
            await app.Frames(() => Hurt(Team.A) && Hurt(Team.B));

            var actor = client.server.GetEntityWithActor(client.client.localPlayer.Id);
            var health = client.server.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId).health.value;
            Assert.Equal(health.ToString(), GameObject.Find("GuiHpBarsPanel(Clone)").transform.Find("hpBar/hpText").GetComponent<TMPro.TMP_Text>().text);

            // The enemy in the character's sight becomes its aim target, whose health the HUD's target widget shows.
            var character = client.client.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            var targetHp = GameObject.Find("GuiHudScreen(Clone)").transform.Find("onScreenTargetInfoWidget/target/hpBar/hpText");
            await app.Frames(() => character.hasAimTarget && targetHp.gameObject.activeInHierarchy
                && targetHp.GetComponent<TMPro.TMP_Text>().text == client.server.GetEntityWithEntityIdentity(character.aimTarget.id).health.value.ToString());
        }

        /// <summary>
        /// An aim target that is not on the client, as an enemy destroyed while aimed at, gives the character
        /// no screen rectangle for the HUD.
        /// </summary>
        [Fact]
        public async Task AimTargetMissingOnTheClientGivesNoScreenRect()
        {
            var (app, client, _) = await InProcBattleTests.SpawnInFirstBattle();
            using var _ = app;
            ServerEntity Actor() => client.server.GetEntityWithActor(client.client.localPlayer.Id);
            await app.Frames(() => Actor() is { hasSpawnedCharacter: true } actor
                                   && client.client.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId) != null);
            var character = client.client.GetEntityWithEntityIdentity(Actor().spawnedCharacter.CharacterId);

            character.ReplaceAimTarget(CcgEntityId.ValueOf(100001u), AimZoneKind.Normal, 0);
            new AimScreenRectSystem(client).Execute();

            Assert.False(character.hasAimScreenRect);
        }

        /// <summary>
        /// The player who walks onto the map's beacon takes it for the team, whose score on the HUD's top
        /// panel then counts up.
        /// </summary>
        [Fact]
        public async Task HoldingTheBeaconCountsTheTeamsScore()
        {
            var (app, client, room) = await InProcBattleTests.SpawnInFirstBattle();
            using var _ = app;
            var actor = room.server.GetEntityWithActor(client.client.localPlayer.Id);
            await app.Frames(() => actor.hasSpawnedCharacter);
            var character = room.server.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            // No bot shoots the player down on its way.
            character.isInvulnerable = true;
            app.Drag("GuiMobileInputScreen(Clone)", "joystick", new Vector2(0, 50));
            await app.Frames(() => character.position.value.magnitude < 6f);
            app.Drag("GuiMobileInputScreen(Clone)", "joystick");
            try
            {
                Assert.True(DebugConsole.TypeLine("Game.TimeScale 50"));
                await app.Frames(() => GameObject.Find("GuiCapturePointTopPanelScreen(Clone)").GetComponentsInChildren<TMPro.TMP_Text>()
                    .Any(label => int.TryParse(label.text, out var score) && score > 0));
            }
            finally
            {
                TimeScale.Value = 1f;
            }
        }

        /// <summary>
        /// The boss HP bar's background, once uninitialised, no longer follows its model: a segment the boss's
        /// model adds afterwards leaves the bar as it was.
        /// </summary>
        [Fact]
        public void UninitialisedBossHpBarBackgroundLeavesItsModel()
        {
            var bar = new GameObject("hpBar", typeof(RectTransform));
            var hpBar = bar.AddComponent<GuiViewComponentSegmentedHpBar>();
            typeof(GuiViewComponentSegmentedHpBar).GetField("barsRect", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(hpBar, bar.transform);
            var segment = new GameObject("segment").AddComponent<Image>();
            var view = bar.AddComponent<GuiViewComponentBossHpBarBackground>();
            void Serialized(string field, object value) =>
                typeof(GuiViewComponentBossHpBarBackground).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(view, value);
            Serialized("colorMap", new SerializableDictionary<int, Color> { [Team.None.Id] = Color.clear, [Team.A.Id] = Color.red });
            Serialized("hpBar", hpBar);
            Serialized("sourceSegment", segment);
            var model = new ModelComponentBossHpBarBackground();
            view.Init(model, null);
            view.Uninit();

            model.SegmentType.Add(Team.A.Id);

            Assert.Equal(Color.clear, segment.color);
            UnityEngine.Object.Destroy(bar);
            UnityEngine.Object.Destroy(segment.gameObject);
        }

        /// <summary>
        /// A death count that goes back to zero shows zero on the battle's HUD again.
        /// </summary>
        [Fact]
        public async Task HudDeathCountBackToZeroShowsZero()
        {
            var (app, _, _) = await InProcBattleTests.SpawnInFirstBattle();
            using var _ = app;
            // The battle's HUD lists the players once it is open.
            await app.Frames(() => GameObject.Find("GuiHudScreen(Clone)")?.transform.Find("playerStats/GuiPlayerInfo(Clone)") != null);
            var ignored = new List<string>();
            DialogHistoryContainer shown;
            while ((shown = ((GUIManager)app.Application.GuiManager).GetCurrentView(ignored)).Controller is not GuiControllerCommonHudScreen)
                ignored.Add(shown.ViewDescription.PathToPrefab);
            var hud = (GuiControllerCommonHudScreen)shown.Controller;

            hud.SetDead(2, false);
            hud.SetDead(0, false);

            Assert.Equal("0", hud.ViewModel.Get<ModelComponentText>("deadCount").Text.Value);
        }
    }
}

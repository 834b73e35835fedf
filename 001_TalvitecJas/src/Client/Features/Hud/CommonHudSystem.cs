/*
 * Runs the common battle hud while the local client controls a character. The screen opens when
 * the ControlledCharacterStateRole group becomes non-empty and closes when it empties, on TearDown
 * or on match completion. While the screen is open, each Execute refreshes kill and death counts,
 * target player info and info for other visible characters. It then drives the self-hit visualizer
 * and the aim frame subsystem, which CreateScreen builds from the new screen.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class CommonHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
    {
        private readonly Contexts _contexts;
        /// <summary>
        /// A non-empty group means some entity has a controlled character role, which is treated as
        /// being in battle.
        /// </summary>
        private readonly IGroup<ClientEntity> _controlledRole;
        /// <summary>
        /// Entities carrying a visibility marker, a visible team and an identity; these are the
        /// candidates for other players' info.
        /// </summary>
        private readonly IGroup<ClientEntity> _entitiesWithMarkerFilter;
        private readonly IGuiManager _guiManager;
        private readonly CcgActorId _playerId;
        private readonly List<ClientEntity> _cachedClientEntities = new List<ClientEntity>();
        private readonly List<ServerEntity> _cachedServerEntities = new List<ServerEntity>();

        /// <summary>
        /// Last seen battle state; the screen is opened or closed only when this changes.
        /// </summary>
        private bool _isActive;
        private GuiControllerCommonHudScreen _uiController;
        private readonly SelfHitVisualizer _selfHitVisualizer;
        private readonly Services.ResourcesStorageService.IResourceContextManager _resourceContextManager;
        private readonly ILocalizationManager _localization;
        private readonly ITimeService _timeService;
        private readonly IAimSettings _aimSettings;
        private AimFrameRenderSubSystem _aimFrameRenderSubSystem;

        public CommonHudSystem(
            Contexts contexts, CcgActorId playerId, IGuiManager guiManager, Services.ResourcesStorageService.IResourceContextManager resourceContextManager,
            ILocalizationManager localization, ITimeService timeService, IAimSettings aimSettings)
        {
            _playerId = playerId;
            _contexts = contexts;
            _guiManager = guiManager;
            _resourceContextManager = resourceContextManager;
            _localization = localization;
            _timeService = timeService;
            _aimSettings = aimSettings;
            _controlledRole = contexts.client.GetGroup(ClientMatcher.ControlledCharacterStateRole);
            _entitiesWithMarkerFilter = contexts.client.GetGroup(
                ClientMatcher.AllOf(
                    ClientMatcher.VisibilityMarker, ClientMatcher.VisibleTeam, ClientMatcher.EntityIdentity));
            _selfHitVisualizer = new SelfHitVisualizer(playerId, _contexts);
        }

        public void Execute()
        {
            var isAnyBattleState = _controlledRole.count > 0;

            if (isAnyBattleState != _isActive)
            {
                if (isAnyBattleState)
                {
                    CreateScreen();
                }
                else
                {
                    CloseScreen();
                }

                _isActive = isAnyBattleState;
            }

            if (!_isActive)
                return;

            UpdatePlayerStatistics();

            UpdatePlayersInfo();

            _selfHitVisualizer.Execute(_uiController);

            // Null-conditional because CloseScreen drops the subsystem.
            _aimFrameRenderSubSystem?.Execute();
        }

        public void TearDown()
        {
            CloseScreen();
        }

        private void CreateScreen()
        {
            // The screen gets the client camera and the resource manager through its init params.
            _uiController = _guiManager.CreateDialog<GuiControllerCommonHudScreen, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.CommonBattleHud, ShowDialogOptions.DefaultScreenOption,
                new GuiControllerCommonHudScreenInitParams(
                    _contexts.client.camera.Camera.Camera, _resourceContextManager),
                "commonUiResourceContext");

            _aimFrameRenderSubSystem = new AimFrameRenderSubSystem(_contexts, _timeService, _aimSettings, _uiController.GuiControllerAimFrame);
            // The aim subsystem is tied to this screen's aim frame controller and initialised once
            // per screen.
            _aimFrameRenderSubSystem.Init();

            _selfHitVisualizer.Enter();

            // Initial counts are set without the kill animation; later per-frame updates animate
            // kills.
            UpdatePlayerStatistics(animateKills: false);
        }

        private void CloseScreen()
        {
            _selfHitVisualizer.Exit();
            // Close can run with no screen, e.g. TearDown before any battle, hence the null check.
            _uiController?.Close();
            _uiController = null;
            _aimFrameRenderSubSystem = null;
        }

        private void UpdateTargetPlayerInfo(ClientEntity myCharacter)
        {
            _uiController.TargetPlayerInfo.Sync(_contexts, myCharacter, _resourceContextManager);
        }

        private void UpdatePlayerStatistics(bool animateKills = true)
        {
            var playerId = _contexts.client.localPlayer.Id;
            var serverEntity = _contexts.server.GetEntityWithActor(playerId);
            if (serverEntity == null)
                return;
            
            // Missing kills or deaths components count as zero.
            var kills = serverEntity.hasKills ? (int) serverEntity.kills.total : 0;
            _uiController.SetKills(kills, animateKills);
            
            var deads = serverEntity.hasDeaths ? (int) serverEntity.deaths.total : 0;
            _uiController.SetDead(deads, true);
        }

        private void UpdatePlayersInfo()
        {
            var mePlayer = _contexts.server.GetEntityWithActor(_playerId);
            if (mePlayer == null || !mePlayer.hasSpawnedCharacter)
                return;

            bool isTeamPlay = mePlayer.hasTeam;
            // Without a team component the player is treated as not in team play, and Team.None is
            // passed on.
            var team = isTeamPlay ? mePlayer.team.value : Team.None;

            var myPlayerServerEntity = _contexts.server.GetEntityWithActor(_playerId);

            _cachedServerEntities.Clear();
            _cachedClientEntities.Clear();

            // Other characters are collected into two index-aligned lists. Entries without a
            // server entity and the local player's own character are skipped.
            foreach (var clientEntity in _entitiesWithMarkerFilter)
            {
                var serverEntity =
                    _contexts.server.GetEntityWithEntityIdentity(clientEntity.entityIdentity.value);

                if (serverEntity == null)
                    continue;

                var isSelfPlayer = myPlayerServerEntity.hasSpawnedCharacter &&
                                   myPlayerServerEntity.spawnedCharacter.CharacterId ==
                                   clientEntity.entityIdentity.value;

                if (isSelfPlayer)
                    continue;

                _cachedServerEntities.Add(serverEntity);
                _cachedClientEntities.Add(clientEntity);
            }

            // Target info and player info both need the local character's client entity; without
            // it, the collected lists go unused this frame.
            var myCharacter = _contexts.client.GetEntityWithEntityIdentity(mePlayer.spawnedCharacter.CharacterId);
            if (myCharacter == null)
                return;

            UpdateTargetPlayerInfo(myCharacter);

            _uiController.PlayersInfoComponent.UpdateEntities(
                _contexts, myCharacter, _cachedClientEntities, _cachedServerEntities, team, isTeamPlay, _localization);
        }

        public void MatchComplete(EndGameResult result)
        {
            CloseScreen();
            // Resetting the flag lets the next Execute reopen the screen if a controlled role is
            // still present.
            _isActive = false;
        }
    }
}

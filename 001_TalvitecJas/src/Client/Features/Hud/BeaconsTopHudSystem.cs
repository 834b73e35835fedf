/*
 * Drives the beacon-match top panel from server state each frame. Execute finds the local player's
 * team and opens the panel when the game state becomes Battle or None. It closes the panel on any
 * other state. While active, it pushes beacon capture state, per-team mech counts, match time,
 * team points and the contest-zone countdown into the panel. CreateTopPanel must run before any
 * update helper, because they all write through _beaconsMatchInfoTopPanel. TearDown and
 * MatchComplete both close the panel.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.CoreTutorial;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class BeaconsTopHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
    {
        /// <summary>
        /// Actor ids that UpdateMechPlayersStats has sent to the panel; compared with _cachedIdList
        /// to find rows to remove.
        /// </summary>
        private readonly HashSet<CcgActorId> _uiForActor = new HashSet<CcgActorId>();
        /// <summary>
        /// Ids seen in the current UpdateMechPlayersStats call; cleared at the start of each call.
        /// </summary>
        private readonly HashSet<CcgActorId> _cachedIdList = new HashSet<CcgActorId>();
        /// <summary>
        /// Ids present in _uiForActor but absent from this call, gathered first and removed from
        /// the panel afterwards.
        /// </summary>
        private readonly HashSet<CcgActorId> _removedUiActors = new HashSet<CcgActorId>();
        private readonly IGroup<ServerEntity> _beacons;
        private readonly IGroup<ServerEntity> _players;
        private readonly Contexts _contexts;
        private readonly IGuiManager _guiManager;

        private GuiControllerBeaconsMatchInfo _beaconsMatchInfoTopPanel;

        /// <summary>
        /// Active state from the previous Execute; it starts false, so the first active frame
        /// creates the panel.
        /// </summary>
        private bool _isActive;

        public BeaconsTopHudSystem(Contexts contexts, IGuiManager guiManager)
        {
            _contexts = contexts;
            _guiManager = guiManager;
            _beacons = contexts.server.GetGroup(ServerMatcher.Beacon);
            _players = contexts.server.GetGroup(ServerMatcher.Actor);
        }

        public void Execute()
        {
            // Nothing is shown until the client has a game and the local player has a server
            // entity with a team.
            if (!_contexts.client.hasGame)
                return;

            var clientPlayer = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (clientPlayer == null)
                return;

            if (!clientPlayer.hasTeam)
                return;

            var unionTeam = clientPlayer.team.value;

            var matchServerEntity = _contexts.server.gameEntity;

            // Only Battle and None count as active; any other state closes the panel.
            var isActive = matchServerEntity.gameState.state switch
            {
                GameStates.Battle => true,
                GameStates.None => true,
                _ => false
            };

            if (isActive != _isActive)
            {
                if (isActive)
                {
                    CreateTopPanel(unionTeam);
                }
                else
                {
                    CloseTopPanel();
                }

                _isActive = isActive;
            }

            if (!isActive)
                return;

            UpdateBeaconRushHudVisibility();

            UpdateMechPlayersStats(unionTeam);

            // Player rows and rush visibility are refreshed before this check. Time, beacons, team
            // points and the contest timer wait until the game entity has GameTime.
            if (!matchServerEntity.hasGameTime)
                return;

            var timeToEnd = matchServerEntity.gameTime.TimeToEnd;
            _beaconsMatchInfoTopPanel.SetTime(timeToEnd);

            UpdateBeacons(unionTeam);

            UpdateHpTeam(unionTeam, matchServerEntity);

            UpdateContestZoneTimer();
        }

        private void UpdateContestZoneTimer()
        {
            if (!_contexts.server.hasGame || !_contexts.server.gameEntity.hasGameTime)
                return;

            // Contest mode applies only when a contest-zone state exists and is in Contest;
            // otherwise the panel is switched back and no countdown is set.
            bool inContestZone = _contexts.server.hasContestZoneState &&
                                 _contexts.server.contestZoneState.State == ContestZoneStateComponent.ZoneState.Contest;

            _beaconsMatchInfoTopPanel.SetContestZoneTimerMode(inContestZone);

            if (!inContestZone) return;

            // Seconds left in the contest are the switch time plus the configured contest length
            // minus the time since match start, e.g. 100 + 30 - 110 = 20.
            var secondsToEndInContestZone = _contexts.server.contestZoneState.stateSwitchTime.value +
                                            _contexts.meta.contestZoneSettings.Data.contestTime -
                                            _contexts.server.gameEntity.gameTime.timeFromStart.value;

            _beaconsMatchInfoTopPanel.SetSecondTimer(TimeSpan.FromSeconds(secondsToEndInContestZone));
        }

        private void UpdateBeaconRushHudVisibility()
        {
            _beaconsMatchInfoTopPanel.SetBeaconHudRushVisible(true);
        }

        private void CloseTopPanel()
        {
            // Does nothing when no panel is open, so repeated calls from Execute, TearDown and
            // MatchComplete are harmless.
            if (_beaconsMatchInfoTopPanel != null)
            {
                _beaconsMatchInfoTopPanel.Close();
                _beaconsMatchInfoTopPanel = null;
            }
        }

        private void CreateTopPanel(Team unionTeam)
        {
            // The field is assigned first because the update calls below write through it.
            _beaconsMatchInfoTopPanel = _guiManager.CreateDialog<GuiControllerBeaconsMatchInfo, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.BeaconsTopPanelScreen, ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");

            // When a hud elements controller exists, it is cast to TutorialHudController and given
            // this panel.
            if (_contexts.serviceLocator.hasHudElementsController)
            {
                ((TutorialHudController) _contexts.serviceLocator.hudElementsController.controller)
                    .BeaconsInfoScreen = _beaconsMatchInfoTopPanel;
            }

            // The panel is created but hidden in the Tutorial game mode.
            _beaconsMatchInfoTopPanel.SetVisible(_contexts.server.game.gameMode != Talvitec.Jas.Meta.Model.GameMode.Tutorial);

            UpdateBeacons(unionTeam);
            UpdateMechPlayersStats(unionTeam);

            // Max team hp is the win-point target from the client game entity's settings,
            // truncated to int.
            var maxTeamHp = (int) _contexts.client.gameEntity.beaconRushGameSettings.winPoints;
            _beaconsMatchInfoTopPanel.SetMaxTeamHp(maxTeamHp);

            UpdateHpTeam(unionTeam, _contexts.server.gameEntity);
        }

        private void UpdateHpTeam(Team myTeam, ServerEntity game)
        {
            // Points are picked by the local team: Team A reads teamAPoints, and any other team
            // reads teamBPoints. The enemy gets the opposite value, and both are truncated to int.
            var myTeamPoints = myTeam == Team.A
                ? game.beaconRushGameState.teamAPoints
                : game.beaconRushGameState.teamBPoints;

            var enemyTeamPoints = myTeam == Team.A
                ? game.beaconRushGameState.teamBPoints
                : game.beaconRushGameState.teamAPoints;

            _beaconsMatchInfoTopPanel.SetEnemyCurrentTeamHp((int) enemyTeamPoints);
            _beaconsMatchInfoTopPanel.SetUnionCurrentTeamHp((int) myTeamPoints);
        }

        private void UpdateBeacons(Team unionTeam)
        {
            foreach (var beaconEntity in _beacons)
            {
                var id = beaconEntity.beacon.id;

                var indicatorsHolder = _beaconsMatchInfoTopPanel.BeaconsDashboard;

                var beaconDescriptionEntity = _contexts.meta.GetEntityWithBeacon(id);
                // These defaults describe a beacon with no state yet: neutral, zero progress and
                // shown as disabled.
                var ownership = Union.Neutral;
                float capturePercent = 0;
                var isDisabled = true;
                var progressOwnership = Union.Neutral;
                if (beaconEntity.hasBeaconState)
                {
                    var state = beaconEntity.beaconState;

                    // Points are signed, so their magnitude over capacity gives the fill, e.g. -30
                    // of 60 gives 0.5.
                    capturePercent = Mathf.Abs(state.points / beaconDescriptionEntity.beaconDescription.pointsCapacity);

                    // Positive points count as progress for Team A, and zero or negative points as
                    // Team B. The result is then mapped to Union or Enemy relative to the local
                    // team.
                    progressOwnership = (state.points > 0 ? Team.A : Team.B) == unionTeam
                        ? Union.Union
                        : Union.Enemy;

                    if (state.owner.HasValue)
                    {
                        // An owner matching the local team marks the beacon Union; any other owner
                        // marks it Enemy.
                        ownership = state.owner.GetOrElse(Team.None) == unionTeam ? Union.Union : Union.Enemy;
                    }
                    else
                    {
                        ownership = Union.Neutral;
                    }

                    isDisabled = false;
                }

                // The display name comes from the server beacon entity with the same id, while
                // capacity comes from the meta description.
                var title = _contexts.server.GetEntityWithBeacon(id).name.name;

                indicatorsHolder.SetOwnerBeacon(title, id, ownership);
                indicatorsHolder.SetCaptureProgress(id, capturePercent, progressOwnership);
                indicatorsHolder.SetDisabled(id, isDisabled);
            }
        }

        private void UpdateMechPlayersStats(Team unionTeam)
        {
            // Both scratch sets are rebuilt on every call.
            _cachedIdList.Clear();
            _removedUiActors.Clear();

            foreach (var playerEntity in _players)
            {
                // Only actors on Team A or B with a mech count get a row, and the System actor is
                // skipped as well.
                if (playerEntity.hasTeam && IsCorrectTeam(playerEntity.team.value) && playerEntity.hasMechCount)
                {
                    var id = playerEntity.actor.ActorId;

                    if (id == CcgActorId.System)
                        continue;

                    _cachedIdList.Add(id);
                    _uiForActor.Add(id);

                    // isSelf is true for every player on the local player's team, not only for the
                    // local player.
                    var isSelf = playerEntity.team.value == unionTeam;

                    _beaconsMatchInfoTopPanel.CreateOrUpdatePlayer(
                        id.Value, playerEntity.mechCount.value, isSelf);
                }
            }

            // Any id shown before but missing from this call's list is queued, and its row is then
            // removed.
            foreach (var uiActorId in _uiForActor)
            {
                if (!_cachedIdList.Contains(uiActorId))
                {
                    _removedUiActors.Add(uiActorId);
                }
            }

            foreach (var removedUiActor in _removedUiActors)
            {
                _beaconsMatchInfoTopPanel.RemovePlayer(removedUiActor.Value);
            }
        }

        private static bool IsCorrectTeam(Team value)
        {
            return value == Team.A || value == Team.B;
        }

        public void TearDown()
        {
            CloseTopPanel();
        }

        public void MatchComplete(EndGameResult result)
        {
            CloseTopPanel();
        }
    }
}

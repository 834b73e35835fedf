/*
 * Keeps the team deathmatch top panel in step with the match. It opens the panel when the game
 * state becomes Battle or None. It closes the panel on any other state, on teardown and on match
 * completion. While open, it refreshes per-player mech counts every frame, plus time to end and
 * team scores once game time exists. Rows and scores are oriented from the local player's team, so
 * the union side is always the local team. Player rows are created or updated from the server
 * actor group, and rows for actors that drop out are removed by comparing against every actor that
 * has had a row.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Interfaces;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class TdmTopHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
    {
        private readonly IGroup<ServerEntity> _players;
        private readonly Contexts _contexts;
        private readonly IGuiManager _guiManager;

        /// <summary>
        /// This is non-null only between CreateTopPanel and CloseTopPanel; _isActive records the
        /// state that last opened or closed it.
        /// </summary>
        private GuiControllerTdmMatchInfo _view;
        private bool _isActive;
        /// <summary>
        /// Holds every actor that has ever been given a row. Entries are never removed, so an actor
        /// that left gets RemovePlayer again on each later refresh.
        /// </summary>
        private readonly HashSet<CcgActorId> _uiForActor = new HashSet<CcgActorId>();
        /// <summary>
        /// Holds the actors seen in the current refresh, cleared at its start.
        /// </summary>
        private readonly HashSet<CcgActorId> _cachedIdList = new HashSet<CcgActorId>();
        /// <summary>
        /// A reused scratch set of actors that have a row but are absent from the current refresh.
        /// </summary>
        private readonly HashSet<CcgActorId> _removedUiActors = new HashSet<CcgActorId>();

        public TdmTopHudSystem(Contexts contexts, IGuiManager guiManager)
        {
            _contexts = contexts;
            _guiManager = guiManager;
            _players = contexts.server.GetGroup(ServerMatcher.Actor);
        }

        public void Execute()
        {
            if (!_contexts.client.hasGame)
            {
                return;
            }

            // localPlayer is read without a check, so the client context must have one whenever it
            // has a game.
            ServerEntity playerActor = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (playerActor == null)
            {
                return;
            }

            if (!playerActor.hasTeam)
            {
                return;
            }

            Team unionTeam = playerActor.team.value;

            ServerEntity game = _contexts.server.gameEntity;
            // Both Battle and None count as active; any other state closes the panel.
            bool isActive = game.gameState.state == GameStates.Battle ||
                            game.gameState.state == GameStates.None;
            // The panel is opened or closed only when the state changes, so the dialog is created
            // once per active stretch rather than every frame.
            if (isActive != _isActive)
            {
                if (isActive) CreateTopPanel(unionTeam);
                else CloseTopPanel();

                _isActive = isActive;
            }

            if (!isActive)
            {
                return;
            }

            UpdateViewVisibility();
            
            UpdateMechPlayersStats(unionTeam);

            // Player rows still update without game time, but the timer and scores wait for the
            // game time component.
            if (!game.hasGameTime)
            {
                return;
            }

            float timeToEndGame = game.gameTime.TimeToEnd;
            _view.SetTimeToEndGame(timeToEndGame);
            UpdateTeamsScores(unionTeam, game);
        }

        private void UpdateViewVisibility()
        {
            _view.SetBeaconHudRushVisible(true);
        }

        private void CloseTopPanel()
        {
            if (_view != null)
            {
                _view.Close();
                _view = null;
            }
        }

        private void CreateTopPanel(Team unionTeam)
        {
            // Player rows and scores are filled right after creation, without the game time check
            // that Execute applies.
            _view = _guiManager.CreateDialog<GuiControllerTdmMatchInfo, GuiComponentedView,
                ModelsComponentContainer>(GuiMap.TdmTopPanelScreen, ShowDialogOptions.DefaultScreenOption,
                "commonUiResourceContext");
            _view.SetVisible(true);
            UpdateMechPlayersStats(unionTeam);
            UpdateTeamsScores(unionTeam, _contexts.server.gameEntity);
        }

        private void UpdateTeamsScores(Team myTeam, ServerEntity game)
        {
            TdmGameStateComponent gameState = game.tdmGameState;
            // With team A, team A points are the union score. Any other local team, including B,
            // takes team B points as its own.
            if (myTeam == Team.A)
            {
                _view.SetEnemyTeamScores(gameState.teamBPoints);
                _view.SetUnionTeamScores(gameState.teamAPoints);
                return;
            }

            _view.SetEnemyTeamScores(gameState.teamAPoints);
            _view.SetUnionTeamScores(gameState.teamBPoints);
        }

        private void UpdateMechPlayersStats(Team unionTeam)
        {
            _cachedIdList.Clear();
            _removedUiActors.Clear();

            foreach (ServerEntity serverActor in _players)
            {
                // Only actors on team A or B with a mech count get a row, and the System actor is
                // skipped.
                if (serverActor.hasTeam && IsCorrectTeam(serverActor.team.value) &&
                    serverActor.hasMechCount)
                {
                    CcgActorId actorId = serverActor.actor.ActorId;
                    if (actorId == CcgActorId.System)
                    {
                        continue;
                    }

                    _cachedIdList.Add(actorId);
                    _uiForActor.Add(actorId);
                    bool isMy = serverActor.team.value == unionTeam;
                    // The isMy flag marks rows on the local team, so the view can split union and
                    // enemy players.
                    _view.CreateOrUpdatePlayer(actorId.Value, serverActor.mechCount.value, isMy);
                }
            }

            // Rows for actors missing from this pass are collected first. For example, if actors 3
            // and 7 had rows and only 3 is seen now, RemovePlayer(7) is sent.
            foreach (CcgActorId playerId in _uiForActor)
            {
                if (!_cachedIdList.Contains(playerId))
                {
                    _removedUiActors.Add(playerId);
                }
            }

            foreach (CcgActorId playerId in _removedUiActors)
            {
                _view.RemovePlayer(playerId.Value);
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

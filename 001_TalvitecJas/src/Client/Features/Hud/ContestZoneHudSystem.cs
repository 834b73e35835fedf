/*
 * Drives the contest-zone HUD panel from server-context state. Execute does nothing until the zone
 * state, zone score, game entity and game time all exist. It then creates the panel if needed,
 * finds the local player's team and switches on the zone state: a countdown while activating, a
 * tug-of-war bar during the contest, or both teams' scores while ending. Teardown and match
 * completion close the panel and clear the reference, so a later Execute that passes the checks
 * opens a new one.
 */
using System;
using Entitas;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Interfaces;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Hud
{
  public class ContestZoneHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
  {
    private readonly Contexts _contexts;
    private readonly IGuiManager _guiManager;
    private GuiControllerContestZoneHud _guiController;

    public ContestZoneHudSystem(Contexts contexts, IGuiManager guiManager)
    {
      _contexts = contexts;
      _guiManager = guiManager;
    }

    public void Execute()
    {
      if (!_contexts.server.hasContestZoneState ||
          !_contexts.server.contestZoneStateEntity.hasContestZoneScore ||
          !_contexts.server.hasGame ||
          !_contexts.server.gameEntity.hasGameTime)
      {
        return;
      }

      // The panel is created only after the required components exist. It is kept for later frames
      // even if the player lookup below fails.
      if (_guiController == null) _guiController = CreateController();

      var zoneState = _contexts.server.contestZoneState;
      var score = _contexts.server.contestZoneStateEntity.contestZoneScore;
      var settings = _contexts.meta.contestZoneSettings.Data;
      var player = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
      if (player == null || !player.hasTeam) return;

      var myTeam = player.team.value;

      switch (zoneState.State)
      {
        case ContestZoneStateComponent.ZoneState.Activating:
          var now = _contexts.server.gameEntity.gameTime.timeFromStart.value;
          // Seconds left until activation are the switch time plus the configured duration minus
          // the current time. For example, a switch at 10 with activateTime 5 at time 12 gives 3.
          var activateTimeLast = zoneState.stateSwitchTime.value + settings.activateTime - now;
          _guiController.UpdateActivatingState(activateTimeLast);
          break;

        case ContestZoneStateComponent.ZoneState.Contest:
          UpdateContestState(settings, score, myTeam);
          break;

        case ContestZoneStateComponent.ZoneState.Ending:
          var enemyTeam = myTeam.GetEnemyTeam();
          _guiController.UpdateEndingState(score.score[myTeam], score.score[enemyTeam]);
          break;

        case ContestZoneStateComponent.ZoneState.Disabled:
          break;

        default:
          // Any zone state not listed above throws.
          throw new ArgumentOutOfRangeException();
      }
    }

    private void UpdateContestState(ContestZoneSettings settings, ContestZoneScoreComponent score, Team playerTeam)
    {
      // InverseLerp runs from maxScore down to -maxScore, so a higher own score gives a lower
      // fill, clamped to 0..1. With maxScore 100, an own score of 40 gives 0.3. If the own score
      // is 0 and the enemy has 50, the value is -50 and the fill is 0.75.
      var fill = Mathf.InverseLerp(
        settings.maxScore,
        -settings.maxScore,
        score.score[playerTeam] > 0
          ? score.score[playerTeam]
          : -score.score[playerTeam.GetEnemyTeam()]);
      // Maps the fill from 0..1 to -1..1. A fill of 0.3 gives -0.4.
      var movePoint = -1f + 2 * fill;
      var presentPlayerCounter = score.playerCount[playerTeam];
      var enemyPlayerCounter = score.playerCount[playerTeam.GetEnemyTeam()];
      var diffPlayer = enemyPlayerCounter - presentPlayerCounter;
      // The sign is 0 when player counts are equal, otherwise ±1. Three enemies against one ally
      // gives diff 2 and sign 1.
      var sign = diffPlayer == 0 ? 0 : Mathf.Sign(diffPlayer);
      _guiController.UpdateContestState(presentPlayerCounter, enemyPlayerCounter, fill, movePoint, sign);
    }

    public void TearDown()
    {
      Close();
    }

    public void MatchComplete(Shared.CoreGameplay.Ecs.Features.Game.EndGameResult result)
    {
      Close();
    }

    private GuiControllerContestZoneHud CreateController()
    {
      return _guiManager.CreateDialog<
        GuiControllerContestZoneHud, GuiComponentedView, Core.Components.ModelsComponentContainer>(
        UI.GuiMap.ContestZoneHudPanel, ShowDialogOptions.DefaultScreenOption);
    }

    private void Close()
    {
      // Safe to call repeatedly; only an open panel is closed.
      if (_guiController == null) return;
      _guiController.Close();
      _guiController = null;
    }
  }
}

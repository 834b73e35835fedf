/*
 * Keeps the in-game menu screen open and refreshes its connection indicators every frame. Execute
 * creates the screen when none is held and then pushes the quality service's current state to it.
 * A non-negative quality counts as connected, the quality becomes a display level, and ping is
 * shown only when that metric is available. Match completion and teardown close the screen and
 * clear the reference, so a later Execute opens it again.
 */
using System;
using Entitas;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Features.ConnectionQuality;
using Talvitec.Jas.Client.UI.GameScreenMenu;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Interfaces;
#nullable enable

namespace Talvitec.Jas.Client.Features.Hud
{
  public class GameMenuHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
  {
    private readonly IGuiManager _guiManager;
    private readonly IGameConnectionQualityService _gameConnectionQualityService;
    private GuiControllerGameScreenMenu? _uiController;
    private bool _isActive;

    public GameMenuHudSystem(
      IGuiManager guiManager,
      IGameConnectionQualityService gameConnectionQualityService
    )
    {
      _guiManager = guiManager;
      _gameConnectionQualityService = gameConnectionQualityService;
    }

    public void Execute()
    {
      if (_uiController == null)
        CreateScreen();

      UpdateConnectionQualityUi();
    }

    public void MatchComplete(EndGameResult result)
    {
      CloseScreen();
    }

    public void TearDown()
    {
      CloseScreen();
    }

    private void CreateScreen()
    {
      _uiController = _guiManager.CreateDialog<
        GuiControllerGameScreenMenu, GuiComponentedView, Core.Components.ModelsComponentContainer>(
        UI.GuiMap.GameMenuScreen, ShowDialogOptions.DefaultScreenOption);
      // On the frame the screen is created, Execute runs this update a second time right after.
      UpdateConnectionQualityUi();
    }

    private void UpdateConnectionQualityUi()
    {
      var quality = _gameConnectionQualityService.Quality;
      // Compares the enum's underlying value, so negative qualities count as disconnected.
      var connected = quality >= 0;
      var visualQualityLevel = GetVisualConnectionQualityLevel(quality);

      // Only called after CreateScreen has assigned the controller.
      _uiController!.ChangeConnection(connected);
      _uiController.SetConnectionQuality(visualQualityLevel);

      if (_gameConnectionQualityService.FindMetric(ConnectionQualityMetric.Ping).TryGet(out var rawPing))
      {
        // The ping value is truncated to int.
        _uiController.SetPing((int)rawPing);
      }
    }

    private static int GetVisualConnectionQualityLevel(ConnectionQualityType quality)
    {
      // Negative qualities clamp to level 1. A quality with underlying value 2 gives level 3.
      return Math.Max(0, (int)quality) + 1;
    }

    private void CloseScreen()
    {
      if (_uiController != null)
      {
        _uiController.Close();
        _uiController = null;
      }
    }
  }
}

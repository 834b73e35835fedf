/*
 * Owns the HP bars screen while the local client controls a character and feeds it to a fixed list
 * of bar processors every frame. Execute compares whether the controlled-character group is
 * non-empty against _isActive. It opens or closes the screen only when that changes, then, while
 * active, runs each processor with the same controller. The screen is created with parameters
 * carrying the contexts and the resource context manager. Match completion and teardown close the
 * screen.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Interfaces;
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Client.Features.Hud
{
  public class HpBarsHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
  {
    private readonly Contexts _contexts;
    private readonly IGroup<ClientEntity> _controlledRole;
    private readonly IGuiManager _guiManager;
    private readonly IResourceContextManager _resourceContextManager;

    private bool _isActive;
    private readonly List<IHpBarProcessor> _hpBarProcessors;
    private GuiControllerHpBarsScreen _uiController;

    public HpBarsHudSystem(
      Contexts contexts,
      CcgActorId actorId,
      IGuiManager guiManager,
      IResourceContextManager resourceContextManager
    )
    {
      _contexts = contexts;
      _guiManager = guiManager;
      _resourceContextManager = resourceContextManager;
      _controlledRole = contexts.client.GetGroup(ClientMatcher.ControlledCharacterStateRole);
      // Processors run in the order they are added here: own bar, passive shield with own bar,
      // active shield own bar, then status effects.
      _hpBarProcessors = new List<IHpBarProcessor>();
      _hpBarProcessors.Add(new SegmentedSelfHpBarProcessor(contexts, actorId));
      _hpBarProcessors.Add(new SegmentedPassiveShieldWithSelfHpBarProcessor(contexts, actorId));
      _hpBarProcessors.Add(new SegmentedActiveShieldSelfBarProcessor(contexts, actorId));
      _hpBarProcessors.Add(new StatusEffectsHpBarProcessor(contexts, actorId));
    }

    public void Execute()
    {
      var hasControlledCharacter = _controlledRole.count > 0;
      // Acts only on transitions, so the screen is not recreated every frame.
      if (hasControlledCharacter != _isActive)
      {
        if (hasControlledCharacter)
          CreateScreen();
        else
          CloseScreen();

        _isActive = hasControlledCharacter;
      }

      if (_isActive)
      {
        foreach (var hpBarProcessor in _hpBarProcessors)
        {
          // Each processor receives the same screen controller, one after another in list order.
          hpBarProcessor.Execute(_uiController);
        }
      }
    }

    public void TearDown()
    {
      CloseScreen();
    }

    private void CreateScreen()
    {
      _uiController = _guiManager.CreateDialog<
        GuiControllerHpBarsScreen, GuiComponentedView, Core.Components.ModelsComponentContainer>(
        UI.GuiMap.HpBarsPanelScreen, ShowDialogOptions.DefaultScreenOption,
        new GuiControllerHpBarsScreen.Params(_contexts, _resourceContextManager));
    }

    private void CloseScreen()
    {
      if (_uiController != null)
      {
        _uiController.Close();
        _uiController = null;
      }
    }

    public void MatchComplete(EndGameResult result)
    {
      CloseScreen();
    }
  }
}

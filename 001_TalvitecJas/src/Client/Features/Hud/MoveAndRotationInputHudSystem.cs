/*
 * Registers movement and rotation input while the local client controls a character and removes it
 * when control ends. Execute acts only when the controlled state changes. On gaining control, the
 * configured input type picks between a PC behaviour on its own or a mobile screen plus a mobile
 * behaviour bound to it. When a HUD elements controller is registered, the mobile screen is also
 * handed to it. The id returned by registration is kept so CloseDialog can remove exactly that
 * service.
 */
using System;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services.Input;
using Talvitec.Jas.Client.PlayerInput;
using Talvitec.Jas.Client.UI.CoreTutorial;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.MobileInputScreen;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Interfaces;
using UnityEngine;
#nullable enable

namespace Talvitec.Jas.Client.Features.Hud
{
  public class MoveAndRotationInputHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
  {
    private readonly Contexts _contexts;
    private readonly IGroup<ClientEntity> _controlledRole;
    private readonly Core.GUI.System.IGuiManager _guiManager;
    private readonly IInputManager _inputManager;

    private GuiControllerMobileInputScreen? _controller;

    private bool _currentControlledState;
    /// <summary>
    /// -1 means no input service is registered.
    /// </summary>
    private int _inputId = -1;

    public MoveAndRotationInputHudSystem(Contexts contexts, Core.GUI.System.IGuiManager guiManager,
      IInputManager inputManager)
    {
      _contexts = contexts;
      _inputManager = inputManager;
      _guiManager = guiManager;
      _controlledRole = contexts.client.GetGroup(ClientMatcher.ControlledCharacterStateRole);
    }

    public void Execute()
    {
      var hasControlledCharacter = _controlledRole.count > 0;
      // No work unless control was gained or lost since the last frame.
      if (_currentControlledState == hasControlledCharacter) return;

      if (hasControlledCharacter)
        CreateInputBehaviourAndDialog();
      else
        CloseDialog();

      _currentControlledState = hasControlledCharacter;
    }

    public void TearDown()
    {
      CloseDialog();
    }

    private void CreateInputBehaviourAndDialog()
    {
      switch (_inputManager.Config.InputType)
      {
        case InputType.Computer:
          _inputId =
            _inputManager.RegisterInputService(new MoveAndRotationPCInputBehaviour(_contexts));
          break;

        case InputType.Mobile:
          // The screen must exist before the mobile behaviour, which takes it as an argument.
          _controller =
            _guiManager.CreateDialog<
              GuiControllerMobileInputScreen, GuiComponentedView, Core.Components.ModelsComponentContainer>(
              UI.GuiMap.MobileInputScreen, Core.GUI.ShowDialogOptions.DefaultScreenOption);
          _inputId =
            _inputManager.RegisterInputService(
              new MoveAndRotationMobileInputBehaviour(_contexts, _controller));

          if (_contexts.serviceLocator.hasHudElementsController)
          {
            ((TutorialHudController)_contexts.serviceLocator.hudElementsController.controller).MobileInputScreen =
              _controller;
          }

          break;

        default:
          // Any input type other than Computer or Mobile throws.
          throw new ArgumentOutOfRangeException();
      }
    }

    private void CloseDialog()
    {
      // The registered input service is removed by its saved id, then the screen, if any, is
      // closed.
      if (_inputId != -1)
      {
        _inputManager.RemoveInputService(_inputId);
        _inputId = -1;
      }

      if (_controller != null)
      {
        _controller.Close();
        _controller = null;
      }
    }

    public void MatchComplete(EndGameResult result)
    {
      // _currentControlledState is left unchanged, so input is registered again only after control
      // is lost and then regained.
      CloseDialog();
    }
  }
}

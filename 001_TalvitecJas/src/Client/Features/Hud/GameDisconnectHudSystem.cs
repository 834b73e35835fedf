/*
 * Shows a disconnect dialog when the connection service reports the link as lost for longer than a
 * configured delay, and closes it once the link returns. All timings come from a DisconnectConfig
 * asset loaded from Resources. The whole system stays inert until a start delay, counted from
 * construction, has passed. Because _connected starts false and _timer starts at 0, a link that is
 * already down when the system first activates shows the dialog on that frame, with no show delay.
 * Clicking the dialog unsubscribes the handler, closes the dialog and exits through the
 * finish-game service.
 */
using Entitas;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Features.ConnectionQuality;
using Talvitec.Jas.Client.UI.DisconnectDialog;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Interfaces;
using UnityEngine;
#nullable enable

namespace Talvitec.Jas.Client.Features.Hud
{
  public class GameDisconnectHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
  {
    private readonly IGuiManager _guiManager;
    private readonly IGameConnectionQualityService _connectionQualityService;
    private readonly IFinishGameService _finishGameService;
    private readonly DisconnectConfig _disconnectConfig;
    private readonly SubscribeAggregator _subscribeAggregator = new();
    /// <summary>
    /// Absolute realtime timestamp, not a duration.
    /// </summary>
    private readonly float _disconnectSystemDelay;

    private GuiControllerDisconnectDialog? _dialog;
    /// <summary>
    /// Absolute realtime after which the dialog may appear. It is reset on each transition to
    /// disconnected.
    /// </summary>
    private float _timer;
    private bool _connected;

    public GameDisconnectHudSystem(
      IGameConnectionQualityService connectionQualityService,
      IGuiManager guiManager,
      IFinishGameService finishGameService
    )
    {
      _disconnectConfig = Resources.Load<DisconnectConfig>("DisconnectConfig");
      _finishGameService = finishGameService;
      _connectionQualityService = connectionQualityService;
      _guiManager = guiManager;
      _disconnectSystemDelay = Time.realtimeSinceStartup + _disconnectConfig.delayDisconnectSystem;
    }

    public void Execute()
    {
      // активируем систему через заданное время, чтобы успело создаться обращение к серверу
      if (Time.realtimeSinceStartup < _disconnectSystemDelay) return;

      var isConnnectedToServer = _connectionQualityService.IsConnected();
      // Acts only on changes of connection state, so the show timer restarts once per loss and not
      // every frame.
      if (_connected != isConnnectedToServer)
      {
        _connected = isConnnectedToServer;
        if (_connected)
          CloseDialog();
        else
          _timer = Time.realtimeSinceStartup + _disconnectConfig.delayShowDialog;
      }

      //set delay for create dialog for my connection was restore
      if (_connected)
        return;

      // The null check keeps a second dialog from opening while one is already shown.
      if (Time.realtimeSinceStartup > _timer && _dialog == null)
      {
        CreateDialog();
        // The dialog starts unclickable for the configured in-game time.
        _dialog?.ToCantClickState(_disconnectConfig.timeActivateDisconnectButtonInGame);
      }
    }

    private void CloseDialog()
    {
      if (_dialog == null) return;
      _dialog.Close();
      _dialog = null;
    }

    public void TearDown()
    {
      CloseDialog();
      _subscribeAggregator.Unsubscribe();
    }

    private void CreateDialog()
    {
      var data = new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Dialog, true);
      _dialog =
        _guiManager.CreateDialog<GuiControllerDisconnectDialog, GuiComponentedView, ModelsComponentContainer>(
          UI.GuiMap.DisconnectDialog, data);
      // The aggregator holds the subscription, so TearDown can remove it even if no click
      // happened.
      _subscribeAggregator.ListenEvent(_dialog.OnClick, HandleClick);
    }

    private void HandleClick(object sender, Core.EventsSystem.Args.GameEventArgs args)
    {
      // The handler is only subscribed on a created dialog, so _dialog is set here. The
      // unsubscribe must come before CloseDialog clears the field.
      _subscribeAggregator.UnsubscribeEvent(_dialog!.OnClick, HandleClick);
      CloseDialog();
      _finishGameService.Exit();
    }

    public void MatchComplete(EndGameResult result)
    {
      CloseDialog();
    }
  }
}

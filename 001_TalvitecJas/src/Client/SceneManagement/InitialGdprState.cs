/*
 * Holds application initialization until the player has accepted the GDPR terms, showing a dialog
 * only while the stored setting is unset. The initialization coroutine checks the setting every
 * frame. The dialog's Next button sets it, while the GDPR and EULA buttons open links taken from
 * the game settings. Exit closes the dialog if one is still open.
 */
using System.Collections;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Talvitec.Jas.Client.SceneManagement.Flow.Initialization;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GDPRDialog;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
  public class InitialGdprState : InitializeAsyncApplicationStateBase
  {
    [Inject] private readonly IManagerPlayerSettings _playerSettings;

    private readonly LoadingState _loadingState;
    private readonly IGuiManager _guiManager;

    private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

    private GuiControllerGdprDialog _dialog;
    private readonly IProcessAggregator _processAggregator;

    public InitialGdprState(ApplicationContainer container, IInitializeApplicationPipeline pipeline,
      ApplicationBlackboard blackboard) : base(container, pipeline)
    {
      _guiManager = blackboard.Application.GuiManager;
    }

    /// <summary>
    /// Ends at once if consent is already stored. Otherwise it yields null each frame until
    /// HandleClickNext sets the flag, with no timeout.
    /// </summary>
    protected override IEnumerator InitializationProcess()
    {
      if (_playerSettings.GdprAccept)
      {
        yield break;
      }
      
      CreateGdprDialog();
      
      while (_playerSettings.GdprAccept == false)
      {
        yield return null;
      }
    }
    
    private void CreateGdprDialog()
    {
      // Opened with input blocking, so the rest of the UI cannot be used until the player
      // proceeds.
      _dialog = _guiManager.CreateDialog<GuiControllerGdprDialog, GuiComponentedView, ModelsComponentContainer>(
        GuiMap.GdprDialog,
        ShowDialogOptions.ScreenOptionWithInputBlock,
        "commonUiResourceContext");

      _subscribeAggregator.ListenEvent(_dialog.OnNext, HandleClickNext);
      _subscribeAggregator.ListenEvent(_dialog.OnGdprClick, HandleGdprClick);
      _subscribeAggregator.ListenEvent(_dialog.OnEulaClick, HandleEulaClick);
    }
    
    private void HandleClickNext(object sender, GameEventArgs args)
    {
      // Setting this flag ends the waiting loop in InitializationProcess on its next check.
      _playerSettings.GdprAccept = true;
    }
    
    private static void HandleGdprClick(object sender, GameEventArgs args)
    {
      Application.OpenURL(GameSettings.Instance.GdprLink);
    }
    
    private static void HandleEulaClick(object sender, GameEventArgs args)
    {
      Application.OpenURL(GameSettings.Instance.EulaLink);
    }
    
    private void CloseDialog()
    {
      // Returns early when no dialog was created, as on the already-accepted path. Clearing the
      // field below makes any second call do nothing.
      if (_dialog == null)
      {
        return;
      }
      
      _dialog.Close();
      _subscribeAggregator.UnsubscribeEvent(_dialog.OnNext, HandleClickNext);
      _dialog = null;
    }
    
    public override void Exit()
    {
      CloseDialog();
      base.Exit();
    }
  }
}

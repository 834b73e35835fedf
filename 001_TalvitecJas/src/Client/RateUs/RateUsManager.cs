/*
 * This drives the rate-us flow. TryShow opens the rating dialog once the battle count reaches a
 * threshold that depends on the stored RateUsMode. "Later" reschedules the dialog after more
 * battles. Submitting marks the flow completed, then either opens the thanks dialog and the store
 * page for high ratings, or opens a feedback dialog that leads to the thanks dialog. The three
 * dialogs register handlers on one shared SubscribeAggregator, and each close path calls its
 * Unsubscribe.
 */
#nullable enable

using System;
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.RateUs;

public class RateUsManager : IDisposable
{
    [Inject] readonly EnvironmentSettings _environmentSettings;
    [Inject] readonly IGuiManager _guiManager;
    [Inject] readonly IPlayerManagerHighLevel _playerManager;
    [Inject] readonly IManagerPlayerSettings _playerSettings;
    [Inject] readonly IAnalyticsClient _analyticsClient;

    private GuiControllerRateUsDialog _rateUsDialog;
    private GuiControllerRateUsThanksDialog _rateUsThanksDialog;
    GuiControllerFeedbackDialog _feedbackDialog;

    /// <summary>
    /// This single aggregator is shared by the rating, feedback and thanks dialogs.
    /// </summary>
    private readonly SubscribeAggregator _dialogSubscriber = new();
    
    /// <summary>
    /// Ratings of 4 or 5 stars count as positive.
    /// </summary>
    private const int PositiveFeedbackStarsRate = 4;
    readonly ILog _log = LogManager.CreateLog<RateUsManager>();

    /// <summary>
    /// Each close method does nothing when its dialog is not open, so this closes only the dialogs
    /// that exist.
    /// </summary>
    public void Dispose()
    {
        CloseRateUsDialog();
        CloseThanksDialog();
        CloseFeedbackDialog();
    }

    public void TryShow()
    {
        var settings = _playerManager.PlayerState.Config.Value.TypedSettings;
        switch (_playerSettings.RateUsState)
        {
            // For example, NeverShown with 5 battles and RateUsFirstShowBattles 5 opens the
            // dialog. RepeatShow with 10 battles and a retry count of 12 falls through to the
            // matching case below and does nothing.
            case RateUsMode.NeverShown when _playerManager.PlayerState.BattlesCount >=
                                            settings.RateUsFirstShowBattles:
            case RateUsMode.RepeatShow
                when _playerManager.PlayerState.BattlesCount >= _playerSettings.BattlesCountRetryShowRateUs:
                CreateRateUsDialog();
                break;
            case RateUsMode.NeverShown:
            case RateUsMode.RepeatShow:
            case RateUsMode.Completed:
                break;
            default:
                // Any RateUsMode value not listed above throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    private void CreateRateUsDialog()
    {
        // The state moves to RepeatShow as soon as the dialog opens. From then on, later TryShow
        // calls compare against BattlesCountRetryShowRateUs instead of the first-show threshold.
        _playerSettings.RateUsState = RateUsMode.RepeatShow;
        _rateUsDialog = _guiManager.CreateDialog<GuiControllerRateUsDialog,
            GuiComponentedView,
            ModelsComponentContainer>(GuiMap.RateUsDialog, ShowDialogOptions.ModalDialog, "commonUiResourceContext");
        _dialogSubscriber.ListenEvent<GameEventArgs>(_rateUsDialog.OnClickLater, HandleClickLater);
        _dialogSubscriber.ListenEvent<GameEventArgs>(_rateUsDialog.OnClickSubmit, HandleClickSubmit);
    }

    private void CreateFeedbackDialog()
    {
        _feedbackDialog = _guiManager.CreateDialog<GuiControllerFeedbackDialog,
            GuiComponentedView,
            ModelsComponentContainer>(GuiMap.FeedbackDialog, ShowDialogOptions.ModalDialog, "commonUiResourceContext");
        _dialogSubscriber.ListenEvent<GameEventArgs>(_feedbackDialog.OnCloseClick, HandleCloseFeedbackDialog);
        _dialogSubscriber.ListenEvent<GameEventSimpleArg<string>>(_feedbackDialog.OnClickSubmit, HandleClickSendFeedback);
    }

    void HandleClickSendFeedback(object sender, GameEventSimpleArg<string> args)
    {
        // The email body is the player info, then a blank line, then the typed feedback.
        var result = PlayerInfoUtils.FillPlayerInfo(_playerManager.PlayerState);
        result.AppendLine(string.Empty);
        result.AppendLine(args.Value);
        SendFeedbackHandler.SendEmail(result.ToString());
        
        CloseFeedbackDialog();
        CreateThanksDialog();
    }

    void HandleCloseFeedbackDialog(object sender, GameEventArgs args)
    {
        CloseFeedbackDialog();
        CreateThanksDialog();
    }

    private void HandleClickLater(object sender, GameEventArgs args)
    {
        var settings = _playerManager.PlayerState.Config.Value.TypedSettings;
        _playerSettings.RateUsState = RateUsMode.RepeatShow;
        // For example, 10 battles plus RateUsRepeatedShowBattles of 5 stores 15 as the next show
        // point.
        _playerSettings.BattlesCountRetryShowRateUs =
            _playerManager.PlayerState.BattlesCount + settings.RateUsRepeatedShowBattles;
        SendCloseRateUsEvent(true);
        CloseRateUsDialog();
    }

    private void SendCloseRateUsEvent(bool closeWithLater)
    {
        // The result is "later", or "rate" followed by the star count, such as "rate3". It reads
        // _rateUsDialog, so it must run before CloseRateUsDialog clears the field.
        var result = closeWithLater ? "later" : $"rate{_rateUsDialog.Stars.SelectedStarsCount.Value}";
        _analyticsClient
            .CreateEvent("window_result")
            .Set("window", GuiMap.RateUsDialog.PathToPrefab)
            .Set("time_spend", _rateUsDialog.TimeSinceOpening)
            .Set("result", result)
            .Complete();

        // The event is flushed right away, instead of waiting for a later send.
        _analyticsClient.Flush();
    }

    private void CloseRateUsDialog()
    {
        if (_rateUsDialog is not null)
        {
            _dialogSubscriber.Unsubscribe();
            _rateUsDialog.Close();
            _rateUsDialog = null;
        }
    }

    private void CloseFeedbackDialog()
    {
        if (_feedbackDialog is not null)
        {
            _dialogSubscriber.Unsubscribe();
            _feedbackDialog.Close();
            _feedbackDialog = null;
        }
    }
    
    void OpenStoreUrl()
    {
        var id = ClientSettings.GetCurrentPlatformId();

        // Missing platform settings or no entry for the current platform are logged, and no URL is
        // opened.
        if (_environmentSettings.platforms is null)
        {
            _log.Write(LogLevel.Error, "_environmentSettings.platforms is null");
            return;
        }
        
        var settings =
            _environmentSettings.platforms.FirstOrDefault(x => x.platform == id);
        if (settings is null)
        {
            _log.Write(LogLevel.Error, $"{this}. Not found platform settings. Platform: '{id}'");
            return;
        }

        Application.OpenURL(settings.link);
    }

    void HandleClickSubmit(object sender, GameEventArgs args)
    {
        _playerSettings.RateUsState = RateUsMode.Completed;
        // The star count is read before CloseRateUsDialog sets _rateUsDialog to null.
        var stars = _rateUsDialog.Stars.SelectedStarsCount.Value;
        SendCloseRateUsEvent(false);
        CloseRateUsDialog();
        
        // Ratings of 4 or 5 open the thanks dialog and the store page. Ratings of 1 to 3 open the
        // feedback dialog instead.
        if (stars >= PositiveFeedbackStarsRate)
        {
            CreateThanksDialog();
            OpenStoreUrl();
        }
        else
        {
            CreateFeedbackDialog();
        }
    }

    private void CreateThanksDialog()
    {
        _rateUsThanksDialog =
            _guiManager.CreateDialog<GuiControllerRateUsThanksDialog, GuiComponentedView,
                ModelsComponentContainer>(GuiMap.RateUsThanksDialog,
                ShowDialogOptions.ModalDialog, "commonUiResourceContext");
        // The thanks dialog follows both the store path and either feedback button, so it is the
        // last dialog in every branch.
        _dialogSubscriber.ListenEvent<GameEventArgs>(_rateUsThanksDialog.OnClickOk, HandleClickThanksOk);
    }

    private void CloseThanksDialog()
    {
        if (_rateUsThanksDialog is not null)
        {
            _dialogSubscriber.Unsubscribe();
            _rateUsThanksDialog.Close();
            _rateUsThanksDialog = null;
        }
    }

    private void HandleClickThanksOk(object sender, GameEventArgs args)
    {
        _dialogSubscriber.Unsubscribe();
        CloseThanksDialog();
    }
}

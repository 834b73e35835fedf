/*
 * Shows the change-nickname dialog and applies the entered name. Accept starts a coroutine on a
 * process aggregator that trims and checks the name and sends a rename command to the player
 * manager. On success it stores the name locally and in analytics, then closes; failures show a
 * localized popup and leave the dialog open for another try. OnNickChanged fires when the server
 * accepts a changed name, ahead of OnClose, which every Close raises after success or cancel.
 */
#nullable enable

using System.Collections;
using System.Threading.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.NickNameScreen;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using UnityEngine;
using Zenject;
using Talvitec.Jas.Client.Utils;

namespace Talvitec.Jas.Client.UI.Lobby.UIComponent
{
    public sealed class ChangeNicknameController
    {

        [Inject] private readonly IGuiManager _guiManager = null!;
        [Inject] private readonly IManagerPlayerSettings _playerSettings = null!;
        [Inject] private readonly IProcessAggregatorsFactory _processAggregatorsFactory = null!;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager = null!;
        [Inject] private readonly IAnalyticsClient _analytics = null!;
        [Inject] private readonly ILocalizationManager _localization = null!;
        
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        
        public GameEvent<GameEventArgs> OnNickChanged { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClose { get; } = new GameEvent<GameEventArgs>();
        
        private IProcessAggregator _processAggregator = null!;
        private GuiControllerChangeNickNameDialog _dialog = null!;

        private Core.CoroutineSystem.ICoroutineProcessor? _setNameCommand;

        public void ChangeNickName()
        {
            // Created on first use only, then kept for later openings.
            if (_processAggregator == null)
                _processAggregator = _processAggregatorsFactory.Create();

            // Each call opens a fresh dialog, prefilled with the stored nickname, and subscribes
            // to its buttons.
            _dialog = _guiManager.CreateDialog<GuiControllerChangeNickNameDialog, GuiComponentedView, ModelsComponentContainer>(GuiMap.ChangeNickname, ShowDialogOptions.DefaultDialogOption, "commonUiResourceContext");

            _subscribeAggregator.ListenEvent(_dialog.OnAccept, OnAcceptClick);
            _subscribeAggregator.ListenEvent(_dialog.OnCancel, OnCancelClick);
            
            _dialog.SetName(_playerSettings.NickName);
        }

        /// <summary>
        /// The dialog is closed and unsubscribed first, then the remaining subscriptions are
        /// dropped, the aggregator is uninitialised, and OnClose is raised with null args.
        /// </summary>
        public void Close()
        {
            CloseDialog();
            _subscribeAggregator.Unsubscribe();
            _processAggregator.UnInit();
            OnClose.Dispatch(this, null);
        }

        /// <summary>
        /// Null-guarded, and it clears the field, so a second Close leaves the already closed
        /// dialog alone.
        /// </summary>
        private void CloseDialog()
        {
            if (_dialog == null)
                return;
            
            _dialog.Close();
            _subscribeAggregator.UnsubscribeEvent(_dialog.OnAccept, OnAcceptClick);
            _subscribeAggregator.UnsubscribeEvent(_dialog.OnCancel, OnCancelClick);
            _dialog = null;
        }

        private void OnCancelClick(object sender, GameEventArgs args)
        {
            Close();
        }

        private void OnAcceptClick(object sender, GameEventArgs args)
        {
            // Ignores repeated accept presses while a change is still in progress. A process that
            // ends at once (an empty name) completes inside RegisterIEnumerateProcessor, before it
            // is assigned, so a completed one does not count.
            if (_setNameCommand is { IsCompleted: false })
            {
                return;
            }

            _setNameCommand = _processAggregator.RegisterIEnumerateProcessor(SetNameProcess());
        }

        private IEnumerator SetNameProcess()
        {
            // Iterator methods cannot take out or ref parameters, so the inner coroutine reports
            // its result through this one-element array.
            var success = new bool[1];
            yield return SetPlayerName(_dialog.NickName, success);
            // Cleared as soon as the attempt finishes, so a later accept can start a new one while
            // the dialog stays open.
            _setNameCommand = null;

            // On failure the dialog stays open; the popup shown by SetPlayerName tells the player
            // why.
            if (!success[0])
            {
                yield break;
            }

            Close();
        }

        private IEnumerator SetPlayerName(string nickname, bool[] success)
        {
            // Trimmed first, so "  Bob " is sent as "Bob", and a name made only of spaces becomes
            // empty and is rejected.
            nickname = nickname.Trim();
            if (nickname.IsNullOrEmpty() || nickname.IsNullOrWhiteSpace())
            {
                ShowNicknameShouldNotBeEmptyDialog();
                success[0] = false;
                yield break;
            }

            // An unchanged name succeeds without a server call and without raising OnNickChanged.
            if (_playerSettings.NickName == nickname)
            {
                success[0] = true;
                yield break;
            }
            
            Task<JasPlayer> setNicknameTask = _playerManager.ExecuteCommand(new ChangePlayerNameCommand() {NewPlayerName = nickname});

            yield return setNicknameTask.WaitWithCoroutine();

            try
            {
                // The coroutine wait only lets the task finish; Wait then rethrows a fault,
                // wrapped in an AggregateException, so it can be caught here.
                setNicknameTask.Wait();
            }
            catch (System.Exception exception)
            {
                // A duplicate-name error gets its own popup; any other error shows the generic one
                // and is written to the Unity log.
                if (exception.IsErrorOf(ErrorCode.PLAYER_WITH_SAME_NAME_ALREADY_EXIST, out MetaEngineException _))
                {
                    ShowPlayerNotUniqueDialog();
                }
                else
                {
                    ShowUnexpectedErrorDialog();
                    Debug.Log(exception);
                }

                success[0] = false;
                yield break;
            }
            
            // Local settings and the analytics property change only after the server has accepted
            // the new name.
            _playerSettings.NickName = nickname;
            _analytics.SetGlobalProperty("player.name", nickname);
            success[0] = true;
            
            // Raised before SetNameProcess calls Close, so listeners get OnNickChanged ahead of
            // OnClose.
            OnNickChanged?.Dispatch(this, null);
        }

        private void ShowNicknameShouldNotBeEmptyDialog()
        {
            GuiControllerPopUpDialogCompanion
                .ShowPopup(_guiManager, _localization, "player_name_is_empty_title", "player_name_is_empty_message", "common_close");
        }

        private void ShowPlayerNotUniqueDialog()
        {
            GuiControllerPopUpDialogCompanion
                .ShowPopup(_guiManager, _localization, "player_name_not_unique_title", "player_name_not_unique_message", "common_close");
        }
        
        private void ShowUnexpectedErrorDialog()
        {
            GuiControllerPopUpDialogCompanion
                .ShowPopup(_guiManager, _localization, "unexpected_error_title", "unexpected_error_message", "unexpected_error_button");
        }
    }
}

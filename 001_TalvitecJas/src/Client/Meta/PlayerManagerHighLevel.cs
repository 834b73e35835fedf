/*
 * Wraps the lower-level player manager so that each server operation runs as one guarded task. A
 * flag allows only one task at a time, a throbber appears once a task has run for ThrobberTimeout
 * seconds unless it was started without one, and a failure ends in a generic error dialog.
 * ExecuteTask is the shared path: it stores each returned player state, pushes analytics updates
 * and retries after each disconnect the user acknowledges. Assigning PlayerState marks a pending
 * change, and NotifyAboutStateChanges dispatches OnPlayerStateChanged once, after the task has
 * ended. Purchase follows the same start and end order but has no retry loop.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.DisconnectDialog;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine.Purchasing;
using ILog = Talvitec.Jas.Shared.Logging.ILog;
using LogManager = Talvitec.Jas.Shared.Logging.LogManager;

namespace Talvitec.Jas.Client.Meta {
    public class PlayerManagerHighLevel : IPlayerManagerHighLevel {
        private static readonly ILog Log = LogManager.CreateLog<PlayerManagerHighLevel>();

        private readonly IGuiManager _guiManager;

        private readonly JasPlayerManager _jasPlayerManager;

        private readonly ISingularController _singularController;
        /// <summary>
        /// Holds the subscription to the error dialog's button so that CloseErrorDialog can drop it
        /// again.
        /// </summary>
        private readonly SubscribeAggregator _errorActionSubscriber = new();
        private GuiControllerEmpty _throbberWidget;
        private GuiControllerPopUpDialog _errorDialog;
        private readonly IProcessAggregator _processAggregator;
        private ICoroutineProcessor _processHandler;
        /// <summary>
        /// StartProcess sets this and EndProcess clears it; a second StartProcess in between throws
        /// instead of starting.
        /// </summary>
        private bool _hasTask;
        private string _runningTaskName;
        /// <summary>
        /// Seconds a task may run before the throbber widget is created.
        /// </summary>
        private const float ThrobberTimeout = 1f;
        private readonly PlayerMetaAnalyticsEventsForwarder _metaAnalyticsEventsForwarder;
        private JasPlayer _playerState;
        /// <summary>
        /// Set by the PlayerState setter and consumed by NotifyAboutStateChanges, so two
        /// assignments within one task lead to a single event.
        /// </summary>
        private bool _shouldNotifyAboutChangedState;
        /// <summary>
        /// This stays null until the first state is stored, so the first assignment never raises
        /// OnPlayerNameChanged.
        /// </summary>
        private string _lastKnowPlayerName;
        private GuiControllerDisconnectDialog _disconnectDialog;

        public GameEvent<GameEventArgs> OnPlayerNameChanged { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnPlayerStateChanged { get; } = new GameEvent<GameEventArgs>();

        public PlayerManagerHighLevel(JasPlayerManager jasPlayerManager, IGuiManager guiManager, IProcessAggregatorsFactory processAggregatorsFactory, PlayerMetaAnalyticsEventsForwarder metaAnalyticsEventsForwarder, ISingularController singularController, DateTimeProvider dateTimeProvider) {
            DateTimeProvider = dateTimeProvider;
            _jasPlayerManager = jasPlayerManager;
            _guiManager = guiManager;
            _processAggregator = processAggregatorsFactory.Create();
            _metaAnalyticsEventsForwarder = metaAnalyticsEventsForwarder;
            _singularController = singularController;
        }

        /// <summary>
        /// The getter throws until some task has stored a state. The setter raises the name event
        /// only when a previous non-empty name differs: "A" then "B" dispatches it, while null then
        /// "A" does not.
        /// </summary>
        public JasPlayer PlayerState {
            get => _playerState ?? throw new Exception($"{this}. Player state is not ready");
            private set {
                _playerState = value;
                if (!_lastKnowPlayerName.IsNullOrEmpty() && _lastKnowPlayerName != _playerState.Name) {
                    OnPlayerNameChanged?.Dispatch(this, null);
                }
                _lastKnowPlayerName = _playerState.Name;
                _shouldNotifyAboutChangedState = true;
            }
        }

        public JasWallet Wallet => PlayerState.Wallet;
        public DateTimeProvider DateTimeProvider { get; }
        public DateTime Now => DateTimeProvider.Now;

        public async Task<bool> Bind(AuthFactors authFactors) {
            return await _jasPlayerManager.Bind(authFactors);
        }

        private void StartProcess(string taskName, bool withoutThrobber = false) {
            if (_hasTask) {
                var error = new JasException($"Already exist running task `{_runningTaskName}`. You can only use 1 task at a time");
                Log.Error(error, "Start process failed");
                throw error;
            }

            _hasTask = true;
            _runningTaskName = taskName;
            if (withoutThrobber)
                return;

            // Clears any throbber coroutine or widget left from earlier before the handler field
            // is overwritten with a new coroutine.
            StopThrobber();
            _processHandler = _processAggregator.RegisterIEnumerateProcessor(ThrobberProcess());
        }

        private void StopThrobber() {
            if (_processHandler != null) {
                _processHandler.Stop();
                _processHandler = null;
            }

            if (_throbberWidget != null) {
                _throbberWidget.Close();
                _throbberWidget = null;
            }
        }

        /// <summary>
        /// Does nothing if an error dialog is already open. Otherwise it polls every 30 ms until
        /// the button is clicked, so whoever awaits this, through EndProcess, resumes only after
        /// the user dismisses the dialog.
        /// </summary>
        private async Task CreateErrorDialog() {
            if (_errorDialog == null) {
                var dialogOptions = new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Error, true, false);
                _errorDialog = _guiManager.CreateDialog<GuiControllerPopUpDialog, GuiComponentedView, Core.Components.ModelsComponentContainer>(GuiMap.PopUpDialog, dialogOptions);
                
                _errorDialog.SetupWithLocalizationKey("error_dialog_title", "error_dialog_description", "error_dialog_accept");

                bool actionButtonClicked = false;
                _errorActionSubscriber.ListenEvent(_errorDialog.OnActionButtonClicked, (_, _) => actionButtonClicked = true);
                while (!actionButtonClicked) {
                    await Task.Delay(30);
                }
                CloseErrorDialog();
            }
        }

        private void CloseErrorDialog() {
            _errorActionSubscriber.Unsubscribe();
            if (_errorDialog != null) {
                _errorDialog.Close();
                _errorDialog = null;
            }
        }

        /// <summary>
        /// After the timeout this creates the widget, then stops itself and nulls the handler; the
        /// widget stays up until StopThrobber closes it. A null handler is what lets
        /// ShowDisconnectDialog proceed.
        /// </summary>
        private IEnumerator ThrobberProcess() {
            yield return new CoroutineSystemWaitForSeconds(ThrobberTimeout);
            if (_throbberWidget == null) {
                _throbberWidget = GuiManagerCompanion.CreateThrobber(_guiManager);
            }

            _processHandler.Stop();
            _processHandler = null;
        }

        /// <summary>
        /// The busy flag is cleared before the error dialog is returned, and the caller's await on
        /// that task lasts until the dialog is dismissed.
        /// </summary>
        private Task EndProcess(bool failed, bool dontShowErrorMessage = false) {
            StopThrobber();
            _hasTask = false;
            if (failed && !dontShowErrorMessage) {
                return CreateErrorDialog();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The authorized callback is raised inside the task, so it fires only when the auth call
        /// returned a state.
        /// </summary>
        public async Task<JasPlayer> Auth(AuthFactors authFactors, bool dontShowErrorMessage = false) {
            return await ExecuteTask(nameof(Auth),
                async () => {
                    var playerState = await _jasPlayerManager.Auth(authFactors);
                    ApplicationCallbacks.RaisePlayerAuthorized(playerState);
                    return playerState;
                }, dontShowErrorMessage: dontShowErrorMessage);
        }

        public async Task<JasPlayer> Get(bool forceSync = false) {
            return await ExecuteTask(nameof(Get), () => _jasPlayerManager.Get(forceSync));
        }

        public async Task<JasPlayer> ExecuteCommand<T>(T command, bool withoutThrobber = false, bool dontShowErrorMessage = false) where T : ICommand {
            // The task name joins the method and the command's runtime type, e.g. a command of
            // type X gives "ExecuteCommand.X".
            return await ExecuteTask($"{nameof(ExecuteCommand)}.{command.GetType().Name}", () => _jasPlayerManager.ExecuteCommand(command), withoutThrobber, dontShowErrorMessage);
        }

        public async Task<JasPlayer> Apply(TransactionId transactionId, bool withoutThrobber = false) {
            return await ExecuteTask($"{nameof(Apply)}({transactionId.Value}", () => _jasPlayerManager.Apply(transactionId), withoutThrobber);
        }

        /// <summary>
        /// Singular is told of the purchase first. The store's pending purchase is confirmed only
        /// after the server returns a new state, so a failing HandlePurchase leaves it pending.
        /// Every exception shows the error dialog and is then rethrown.
        /// </summary>
        public async Task<JasPlayer> Purchase(Product product) {
            StartProcess($"{nameof(Purchase)}({product.definition.id})");
            Exception lastException = null;
            try {
                _singularController.SendPurchase(product);
                PlayerState = await _jasPlayerManager.HandlePurchase(product);
                ConfirmPendingPurchase(product);
            } catch (Exception e) {
                lastException = e;
                Log.Error(e, "Unexpected error");
            }

            var failed = lastException != null;
            await EndProcess(failed);
            NotifyAboutStateChanges();
            if (!failed) {
                return PlayerState;
            }

            throw lastException;
        }

        /// <summary>
        /// The flag is reset even when nothing was dispatched, so each task starts with a clean
        /// state.
        /// </summary>
        private void NotifyAboutStateChanges() {
            if (_shouldNotifyAboutChangedState) {
                OnPlayerStateChanged.Dispatch(this, null);
            }

            _shouldNotifyAboutChangedState = false;
        }

        /// <summary>
        /// A failed confirmation is only logged, so the purchase still counts as succeeded.
        /// </summary>
        private static void ConfirmPendingPurchase(Product product) {
            try {
                CodelessIAPStoreListener.Instance.StoreController.ConfirmPendingPurchase(product);
            } catch (Exception e) {
                Log.Error(e, "Unexpected error on confirm pending purchase");
            }
        }

        /// <summary>
        /// Each pass calls the function, stores its state, runs the analytics forwarder and stores
        /// that result too. A disconnect shows a dialog and loops to call the function again; any
        /// other exception ends the loop. lastException is reset on success, so a retry that
        /// succeeds after a disconnect returns normally.
        /// </summary>
        private async Task<JasPlayer> ExecuteTask(string taskName, Func<Task<JasPlayer>> function, bool withoutThrobber = false, bool dontShowErrorMessage = false) {
            StartProcess(taskName, withoutThrobber);
            Exception lastException = null;
            var isFinished = false;
            while (!isFinished) {
                try {
                    var playerState = await function();
                    // The state is stored before the analytics push, so PlayerState is current
                    // even if the forwarder throws.
                    PlayerState = playerState;
                    playerState = await _metaAnalyticsEventsForwarder.PushAnalyticsUpdates(playerState, _jasPlayerManager);
                    PlayerState = playerState;
                    lastException = null;
                    isFinished = true;
                }
                catch (Exception e) {
                    if (ShouldLogError(e)) {
                        Log.Error(e, "Unexpected error");
                    }

                    // For example, a SocketException shows the dialog and the loop runs the
                    // function again, while a MetaEngineException carrying a real error code ends
                    // the task as a failure.
                    var isDisconnectException = IsDisconnectException(e);
                    lastException = e;
                    if (isDisconnectException) {
                        await ShowDisconnectDialog();
                    }
                    else {
                        isFinished = true;
                    }
                }
            }

            var hasException = lastException != null;
            await EndProcess(hasException, dontShowErrorMessage);
            NotifyAboutStateChanges();
            if (hasException) {
                throw lastException;
            }

            return PlayerState;
        }

        /// <summary>
        /// While the throbber coroutine is still in its first second the handler is non-null, so
        /// this returns at once and the caller retries without any dialog.
        /// </summary>
        private async Task ShowDisconnectDialog() {
            if (_processHandler != null)
                return;

            // Closes any earlier disconnect dialog so that only one is open.
            CloseDisconnectDialog();
            _disconnectDialog = _guiManager.CreateDialog<GuiControllerDisconnectDialog, GuiComponentedView, Core.Components.ModelsComponentContainer>(GuiMap.MetaDisconnectDialog,
                GuiManagerErrorDialogExtensions.ErrorDialogOptions);
            _disconnectDialog.AllowClick();

            var actionButtonClicked = false;
            void ActionButtonClicked(object _, GameEventArgs gameEventArgs) => actionButtonClicked = true;
            _disconnectDialog.OnClick.AddSubscription(ActionButtonClicked);
            // Polls every 100 ms; the subscription is removed afterwards so the handler does not
            // outlive this call.
            while (!actionButtonClicked) {
                await Task.Delay(TimeSpan.FromSeconds(0.1));
            }
            _disconnectDialog.OnClick.RemoveSubscription(ActionButtonClicked);
            CloseDisconnectDialog();
        }

        private void CloseDisconnectDialog() {
            _disconnectDialog?.Close();
            _disconnectDialog = null;
        }

        /// <summary>
        /// Errors that IsErrorOf matches to WAL_MustWait are not logged, but they still end the
        /// task as a failure.
        /// </summary>
        private static bool ShouldLogError(Exception e) {
            return !e.IsErrorOf(ErrorCode.WAL_MustWait, out MetaEngineException _);
        }

        private static bool IsDisconnectException(Exception e) {
            // Only a MetaEngineException without a server's error code, or a SocketException,
            // counts as a disconnect and triggers a retry; a refusal with a code ends the task.
            return e is MetaEngineException { ErrorCode: ErrorCode.NoError } || e is SocketException;
        }
    }
}

/*
 * Drives the lobby main screen: CustomInit builds the child widgets on the shared view model,
 * binds the ready button and caches the model values that the public setters write. Callers push
 * state in through UpdateBattleButtonState, SetReadyButtonAttention and SetActive, and learn of a
 * battle request from OnClickBattle. A ready press starts a delayed coroutine that raises
 * OnClickBattle once the wait ends. CustomUninit stops that coroutine, so no dispatch follows
 * teardown.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Progression;
using Talvitec.Jas.Client.UI.Quests;
using Talvitec.Jas.Client.WeeklyCalendar;
using Services.ResourcesStorageService;
using System.Collections;
using Zenject;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public class GuiControllerMainScreen : GuiControllerShooterBase<ModelsComponentContainer>, ICacheScreen
    {
        [Inject] private IPlayerIconProvider _iconProvider;
        [Inject] private ILocalizationManager _localization;
        [Inject] private IResourceContextManager _resourceContextManager;

        public GameEvent<GameEventArgs> OnClickBattle { get; } = new GameEvent<GameEventArgs>();

        public GuiControllerProgressionShortWidget ProgressionShortWidget { get; private set; }
        public GuiControllerDropTeamWidget DropTeamWidget { get; private set; }
        public GuiControllerSquadWidget SquadWidget { get; private set; }
        public GuiControllerQuestsWidget QuestsWidget { get; private set; }
        public GuiControllerWeeklyCalendarWidget WeeklyCalendarWidget { get; private set; }

        public BattleButtonState BattleButtonState { get; private set; }

        private ModelComponentBool _battleButtonInteractableComponent;
        private ModelComponentText _battleButtonTextComponent;
        private ModelComponentFloat _goToBattleDelay;
        private ICoroutineProcessor _goToBattleProcess;
        private ModelComponentBool _readyButtonAttention;
        private ModelComponentBool _isActive;

        protected override void CustomInit()
        {
            base.CustomInit();
            // Each widget is registered under the key that names its part of the view model, and
            // the properties keep the same instances so callers can reach them directly. The squad
            // widget is given this controller's SubscribeAggregator, so its redispatches are held
            // by the screen's aggregator rather than by one of its own.
            var innerControllerContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            DropTeamWidget = innerControllerContainer.RegistryComponent("dropTeamWidget", new GuiControllerDropTeamWidget(_localization) );
            SquadWidget = innerControllerContainer.RegistryComponent("squadWidget", new GuiControllerSquadWidget(_iconProvider, SubscribeAggregator));
            QuestsWidget = innerControllerContainer.RegistryComponent("questsWidget", new GuiControllerQuestsWidget());

            ProgressionShortWidget = innerControllerContainer.RegistryComponent("accountProgressionRoot", new GuiControllerProgressionShortWidget());
            WeeklyCalendarWidget = innerControllerContainer.RegistryComponent("weeklyCalendar", new GuiControllerWeeklyCalendarWidget());

            var battleButton = ViewModel.Clicked("buttonReady");
            // Clicks go to HandleReadyButtonClick and never straight to OnClickBattle, so both the
            // delay and the guard against repeat presses apply.
            SubscribeAggregator.ListenEvent<GameEventArgs>(battleButton.OnEvent, HandleReadyButtonClick);

            _battleButtonInteractableComponent = ViewModel.Bool("battleButtonInteractable");
            _battleButtonTextComponent = ViewModel.Text("battleButtonText");
            _goToBattleDelay = ViewModel.Float("goToBattleDelay");
            _readyButtonAttention = ViewModel.Bool("readyButtonAttention");

            _isActive = ViewModel.Bool("isActive");
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _goToBattleProcess?.Stop();
        }

        /// <summary>
        /// The label key is built from the enum name: SquadLeaderWaitingOthers gives
        /// mainscreen_ready_button_SquadLeaderWaitingOthers. That state alone makes the button
        /// non-interactable; every other state leaves it clickable.
        /// </summary>
        public void UpdateBattleButtonState(BattleButtonState state)
        {
            BattleButtonState = state;
            _battleButtonTextComponent.Text.Value = _localization.GetTranslate($"mainscreen_ready_button_{state}");
            _battleButtonInteractableComponent.Value.Value = state != BattleButtonState.SquadLeaderWaitingOthers;
        }

        public void SetReadyButtonAttention(bool isEnabled)
        {
            _readyButtonAttention.Value.Value = isEnabled;
        }

        private void HandleReadyButtonClick(object sender, GameEventArgs args)
        {
            // The battle event is not raised here but after the goToBattleDelay wait. A press while
            // that wait runs is dropped, so the field keeps the one process CustomUninit can stop.
            if (_goToBattleProcess != null && !_goToBattleProcess.IsCompleted)
            {
                return;
            }

            _goToBattleProcess = aib.RegisterIEnumerateProcessor(GoToBattleDelayed());
        }

        private IEnumerator GoToBattleDelayed()
        {
            // The delay is read from the model as a float when the wait is created, so a change to
            // goToBattleDelay during the wait does not affect it.
            yield return new CoroutineSystemWaitForSeconds(_goToBattleDelay.Value.Value);
            // Listeners receive null args, so they must not read from them.
            OnClickBattle.Dispatch(this, null);
        }

        public void SetActive(bool isActive)
        {
            _isActive.Value.Value = isActive;
        }
    }
}

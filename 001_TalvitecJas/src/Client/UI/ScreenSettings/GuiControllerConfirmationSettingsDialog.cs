/*
 * Confirms a settings change. Confirm and revert button clicks are forwarded as OnConfirm and
 * OnRevert, while a timer label counts down from ten seconds. If nobody reacts before the
 * countdown ends, OnRevert is dispatched as though revert had been pressed.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.ScreenSettings
{
    public class GuiControllerConfirmationSettingsDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private const int Timer = 10;

        public GameEvent<GameEventArgs> OnConfirm { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnRevert { get; } = new GameEvent<GameEventArgs>();

        private ModelComponentText _timerText;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            var confirmButtonModelComponent = ViewModel.RegistryComponent<ModelComponentClicked>("confirmButton", new ModelComponentClicked());
            var revertButtonModelComponent = ViewModel.RegistryComponent<ModelComponentClicked>("revertButton", new ModelComponentClicked());

            SubscribeAggregator.Redispatch(confirmButtonModelComponent.OnEvent, OnConfirm);
            SubscribeAggregator.Redispatch(revertButtonModelComponent.OnEvent, OnRevert);
            _timerText = ViewModel.RegistryComponent("timerText", new ModelComponentText());
            
            // The countdown starts as soon as the controller is initialised, not when the dialog
            // is later shown.
            aib.RegisterIEnumerateProcessor(RevertTimer());
        }
        
        private IEnumerator RevertTimer()
        {
            // One wait object is reused for every tick.
            var timer = new CoroutineSystemWaitForSeconds(1);
            // Shows 10, 9, …, 1 for a second each; "0" is never displayed before the revert fires.
            for (var i = Timer; i > 0 ; i--)
            {
                _timerText.Text.Value = i.ToString();
                yield return timer;
            }
            // This fires even if OnConfirm was already raised, unless the coroutine was stopped
            // elsewhere.
            OnRevert.Dispatch(this, GameEventArgs.Empty);
        }
    }
}

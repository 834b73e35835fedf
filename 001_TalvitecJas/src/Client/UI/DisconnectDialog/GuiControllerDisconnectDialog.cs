/*
 * Disconnect dialog controller that exposes an action button, a click-allowed flag and a countdown
 * text. ToCantClickState disables clicking and starts a coroutine that counts down once per second
 * and then re-enables clicking. AllowClick re-enables clicking at once. Only one countdown runs at
 * a time, because each new one first stops the previous one through _processor, and the coroutine
 * clears that field when it finishes.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.DisconnectDialog
{
    public class GuiControllerDisconnectDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnClick { get; } = new GameEvent<GameEventArgs>();

        ModelComponentBool _canClickComponent;
        ModelComponentClicked _clickComponent;
        ModelComponentText _timerComponent;
        ModelComponentBool _activeActionButtonComponent;
        
        ICoroutineProcessor _processor;

        protected override void CustomInit()
        {
            base.CustomInit();

            _clickComponent = ViewModel.RegistryComponent("button", new ModelComponentClicked());
            _canClickComponent = ViewModel.RegistryComponent("canClick", new ModelComponentBool());
            _timerComponent = ViewModel.RegistryComponent("timer", new ModelComponentText());
            _activeActionButtonComponent = ViewModel.RegistryComponent("activeActionButton", new ModelComponentBool());

            // The action button starts active until ChangeActiveActionButton says otherwise.
            _activeActionButtonComponent.Value.Value = true;
            
            SubscribeAggregator.Redispatch(_clickComponent.OnEvent, OnClick);
        }

        public void ChangeActiveActionButton(bool isActive)
        {
            _activeActionButtonComponent.Value.Value = isActive;
        }

        public void AllowClick()
        {
            _canClickComponent.Value.Value = true;
        }

        public void ToCantClickState(int secondsTimer)
        {
            // Stops any running countdown first so two coroutines never write the timer text at
            // the same time.
            StopTransitionProcess();
            _canClickComponent.Value.Value = false;
            _processor = aib.RegisterIEnumerateProcessor(ToCanClickProcess(secondsTimer));
        }

        IEnumerator ToCanClickProcess(int seconds)
        {
            var timer = new CoroutineSystemWaitForSeconds(1);
        
            // For 3 seconds the text reads "3", "2", "1", each held for one second. With zero or
            // negative seconds the loop is skipped and clicking is re-enabled without waiting.
            for (var i = 0; i < seconds; i++)
            {
                _timerComponent.Text.Value = (seconds - i).ToString();
                yield return timer;
            }
            
            _canClickComponent.Value.Value = true;
            
            // Cleared so a later StopTransitionProcess does not call Stop on a finished process.
            _processor = null;
        }
        
        void StopTransitionProcess()
        {
            if (_processor == null) return;
            
            _processor.Stop();
            _processor = null;
        }
    }
}

/*
 * Drives the waiting-for-players screen. It shows how many whole seconds have passed since init
 * and re-dispatches the back button's click as OnBackButtonPressed. The counting runs as an
 * endless coroutine that is handed to aib during CustomInit.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.WaitingPlayersScreen
{
    public class GuiControllerWaitingPlayersScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private int _counter = 0;
        private ModelComponentText _waitingText;
        
        private ModelComponentClicked _backButton;
        public GameEvent<GameEventArgs> OnBackButtonPressed { get; } = new GameEvent<GameEventArgs>();
        
        protected override void CustomInit()
        {
            base.CustomInit();

            _waitingText = ViewModel.RegistryComponent("waitText", new ModelComponentText());
            
            _backButton = ViewModel.RegistryComponent("backButton", new ModelComponentClicked());
            SubscribeAggregator.Redispatch(_backButton.OnEvent, OnBackButtonPressed);
            
            aib.RegisterIEnumerateProcessor(Process());
        }

        private IEnumerator Process()
        {
            float startTime = Time.realtimeSinceStartup;
            
            // Sets the text from the stored count before the loop first compares it.
            _waitingText.Text.Value = _counter.ToString();
            
            while (true)
            {
                // Real time is unaffected by Time.timeScale, and truncation gives whole seconds,
                // so 2.7 s is shown as 2. The text is rewritten only when that number changes.
                var counter = (int)(Time.realtimeSinceStartup - startTime);
                if (counter != _counter)
                {
                    _counter = counter;
                    _waitingText.Text.Value = _counter.ToString();
                }
                
                yield return null;
            }
        }


    }
}

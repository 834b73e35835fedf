/*
 * Turns a start-game cheat into an ECS input event. The cheat fires either from the UI button or
 * while Left Ctrl, Left Shift and Comma are all held. StartGame only raises a flag. The next
 * PollEventsTo call then creates an entity marked isCheatStartGameInputEvent and clears the flag.
 */
using Talvitec.Jas.Shared.CoreGameplay.UI.BattleHud;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.UI.BattleHud
{
    public class CheatsView : MonoBehaviour, ICheatsView
    {
        private bool _startGameButtonPressed = false;
        private bool _startGameButtonActive = false;
        public Button startGameButton;
        
        public void PollEventsTo(InputContext context)
        {
            PollStartGameEvent(context);
        }
        

        public void ShowStartGameButton()
        {
            // Repeat show calls are skipped while the button is active, but hiding always
            // deactivates it.
            if (_startGameButtonActive)
            {
                return;
            }

            startGameButton.gameObject.SetActive(true);
            _startGameButtonActive = true;

        }

        public void HideStartGameButton()
        {
            startGameButton.gameObject.SetActive(false);
            _startGameButtonActive = false;
        }
        
        public void StartGame()
        {
            _startGameButtonPressed = true;
        }

        private void PollStartGameEvent(InputContext context)
        {
            // Because && binds tighter than ||, either the pressed flag alone or all three keys
            // suffice. GetKey reports keys that are held, so every poll during the hold creates
            // another entity.
            if (_startGameButtonPressed || 
                Input.GetKey(KeyCode.LeftControl) && 
                Input.GetKey(KeyCode.LeftShift) &&
                Input.GetKey(KeyCode.Comma)
                )
            {
                context.CreateEntity().isCheatStartGameInputEvent = true;
                _startGameButtonPressed = false;
            }
        }
    }
}

/*
 * Shows a one-line IMGUI text box at the top of the screen, toggled by the backtick key. Update
 * handles the toggle with a half-second cooldown. OnGUI draws the box, logs the text when Return
 * is pressed, and closes. The _focusTaken flag makes the field receive focus only once each time
 * the console opens.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public class CcgDebugConsole : MonoBehaviour
    {
        private const string InputField = "DGB_CONSOLE_INPUT";
        private float _keyTime;
        private bool _focusTaken;
        public bool showConsole = false;
        public string input;
 
        private void Update()
        {
            _keyTime += Time.deltaTime;
            // _keyTime grows every frame and is reset on each toggle, so presses less than 0.5
            // seconds apart are ignored.
            if (Input.GetKeyDown("`") && _keyTime >= 0.5f)
            {
                showConsole = !showConsole;
                if (!showConsole)
                {
                    GUI.UnfocusWindow();
                }
                else
                {
                    // Clearing the flag lets FocusInputField focus the text field again on the
                    // next OnGUI pass after opening.
                    _focusTaken = false;
                    input = "";
                }
                _keyTime = 0;
            }
        }

        void OnGUI() {
            if (!showConsole)
            {
                return;
            }

            if (Event.current.keyCode == KeyCode.Return)
            {
                Debug.Log(input);
                CloseConsole();
                return;
            }
            GUI.Box (new Rect (0, 0, Screen.width, 30), "");
            GUI.backgroundColor = new Color(0, 0, 0, 0);
            GUI.SetNextControlName(InputField);
            input = GUI.TextField(new Rect(10, 5, Screen.width - 20, 20), input);
            // The backtick keystroke can also land in the text field, so a trailing backtick
            // closes the console from inside OnGUI.
            if (!string.IsNullOrWhiteSpace(input) && input[input.Length - 1] == '`')
            {
                CloseConsole();
                return;
            }
            FocusInputField();
        }

        private void FocusInputField()
        {
            if (_focusTaken)
            {
                return;
            }
            // Runs once per opening, so the user is not pulled back into the field on every GUI
            // pass.
            GUI.FocusControl(InputField);
            _focusTaken = true;
        }

        private void CloseConsole()
        {
            showConsole = false;
            input = "";
            GUI.UnfocusWindow();
        }
    }
}

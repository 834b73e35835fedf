/*
 * Counts quick taps in the top-right corner of the screen, and Update returns true on the frame
 * the sixth one lands. Each corner tap restarts a 0.4 second window. Once that window lapses, the
 * count resets. A successful activation clears both the count and the timer, so the next run
 * starts from zero.
 */
using Opencoding.Console;
using Opencoding.Console.TouchDetectors;
using UnityEngine;

namespace Talvitec.Jas
{
    public class MultiTapConsoleActivator : TouchDetector
    {
        private const int ActivationTapCount = 6;
        private const float CombinationDropTimer = 0.4f;
        private int _currentComboCount;
        private float _currentTimer;
        private const float ButtonViewPortSize = 0.2f;


        public bool Update()
        {
            // The timer counts down on each call. Once it has run out, the combo resets before
            // this frame's tap is checked, so a tap that follows a gap longer than 0.4 s starts a
            // new run at 1.
            if (_currentTimer > 0)
            {
                _currentTimer -= Time.deltaTime;
            }
            else
            {
                _currentComboCount = 0;
            }

            if (Input.GetMouseButtonDown(0))
            {
                var borderSize = new Vector2(Screen.width, Screen.height);
                // The corner rect runs from 80% of the width and height to the screen edge. On
                // 1920x1080 that is x 1536–1920 and y 864–1080. Mouse y is measured from the
                // bottom, so this is the top-right corner.
                var point = new Vector2(borderSize.x * (1 - ButtonViewPortSize), borderSize.y * (1 - ButtonViewPortSize));
                var distance = borderSize - point;
                var rect = new Rect(point, distance);
                var mousePosition = Input.mousePosition;
                if (rect.Contains(mousePosition))
                {
                    _currentTimer = CombinationDropTimer;
                    _currentComboCount++;
                }    
            }

            var isActivated = _currentComboCount >= ActivationTapCount;
            if (isActivated)
            {
                _currentTimer = 0;
                _currentComboCount = 0;
            }
            return isActivated;
        }
    }
}

/*
 * Raises the model's click event when a swipe passes distance and time checks. The button's swipe
 * info is checked per axis against a signed threshold and against a time window, and only swipes
 * that pass both checks dispatch.
 */
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentSwiped : GuiViewComponentBase<ModelComponentClicked>
    {
        [SerializeField] private SwipeButton button;
        /// <summary>
        /// Per-axis signed minimum distance; a zero component means that axis is not checked.
        /// </summary>
        [SerializeField] private Vector2Int threshold;
        [SerializeField] private float minTime = 0.1f;
        /// <summary>
        /// Upper duration bound in seconds; 0 removes the upper limit.
        /// </summary>
        [SerializeField] private float maxTime = 1f;

        protected override void CustomInit()
        {
            base.CustomInit();
            button.onSwipe += HandleSwipe;
        }
        
        protected override void CustomUninit()
        {
            base.CustomUninit();
            button.onSwipe -= HandleSwipe;
        }

        private void HandleSwipe(SwipeButton.SwipeInfo swipeInfo)
        {
            if (IsValidSwipe(swipeInfo))
            {
                Model.OnEvent.Dispatch(this, GameEventArgs.Empty);
            }
        }

        private bool IsValidSwipe(SwipeButton.SwipeInfo swipeInfo)
        {
            Vector2 delta = swipeInfo.Delta;
            float duration = swipeInfo.Duration;
            
            bool isValidDelta = IsInRange(delta.x, threshold.x) && IsInRange(delta.y, threshold.y);
            // With minTime 0.1 and maxTime 1, a 0.5 s swipe passes and a 1.2 s swipe fails.
            bool isValidDuration = duration >= minTime && (maxTime == 0 || duration <= maxTime);

            return isValidDelta && isValidDuration;
        }

        private static bool IsInRange(float value, int requiredValue)
        {
            // The delta must point the same way as the threshold and go strictly past it: with
            // threshold 100, 150 passes, while 100 and -150 fail.
            if (requiredValue == 0) return true;
            return Mathf.Sign(value) == Mathf.Sign(requiredValue) && Mathf.Abs(value) > Mathf.Abs(requiredValue);
        }
    }
}

/*
 * Turns touch or left-mouse input into drag and swipe events limited to a RectTransform area. Each
 * frame Update reads the first touch, or the mouse off mobile, and starts a gesture when a press
 * begins inside the borders. It reports per-frame movement through onDrag while the gesture stays
 * valid, and reports total movement and duration through onSwipe on release. Deltas are rescaled
 * from screen pixels to the reference resolution, so handlers see comparable values on any screen
 * size.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI
{
    public sealed class SwipeButton : MonoBehaviour
    {
        [SerializeField]
        private Vector2 referenceResolution = new Vector2(1920, 1080);

        [SerializeField]
        private RectTransform borders;

        /// <summary>
        /// When true, only the press must land inside borders; later moves and the release may
        /// leave the area.
        /// </summary>
        [SerializeField]
        private bool checkOnlyStartBorders;

        private bool _isSwiping;
        private Vector2 _startPosition;
        private Vector2 _previousPosition;
        private float _startTime;

        public global::System.Action<SwipeInfo> onSwipe;
        public global::System.Action<Vector2> onDrag;

        public readonly struct SwipeInfo
        {
            public readonly Vector2 Delta;
            public readonly float Duration;

            public SwipeInfo(Vector2 delta, float duration)
            {
                Delta = delta;
                Duration = duration;
            }
        }

        private void Update()
        {
            // No input at all ends any gesture, so no stale state carries into the next press.
            if (!IsTouching())
            {
                _isSwiping = false;
                return;
            }

            var pos = GetPosition();
            switch (GetPhase())
            {
                case TouchPhase.Began:
                    UpdateSwipingState(pos, true);
                    _startPosition = pos;
                    _previousPosition = pos;
                    _startTime = Time.realtimeSinceStartup;
                    break;
                // Moved and Ended do nothing unless the gesture started inside the borders;
                // _previousPosition is then left unchanged too.
                case TouchPhase.Moved when _isSwiping:
                    UpdateSwipingState(pos);
                    if (_isSwiping)
                    {
                        onDrag?.Invoke(ConvertVectorToReferencedRes(pos - _previousPosition));  
                    }

                    _previousPosition = pos;
                    break;
                case TouchPhase.Ended when _isSwiping:
                    UpdateSwipingState(pos);
                    if (_isSwiping)
                    {
                        var delta = ConvertVectorToReferencedRes(pos - _startPosition);
                        var duration = Time.realtimeSinceStartup - _startTime;
                        onSwipe?.Invoke(new SwipeInfo(delta, duration));
                    }

                    _isSwiping = false;
                    break;
                case TouchPhase.Canceled:
                    _isSwiping = false;
                    break;
            }
        }

        private void UpdateSwipingState(Vector2 pos, bool force = false)
        {
            if (checkOnlyStartBorders && !force)
                return;

            // Unless checkOnlyStartBorders is set, this runs on every move and release, so leaving
            // the area ends the gesture without a swipe.
            _isSwiping = RectTransformUtility.RectangleContainsScreenPoint(borders, pos);
        }

        private Vector2 ConvertVectorToReferencedRes(Vector2 target)
        {
            // E.g. a 960-pixel x move on a 3840-wide screen with a 1920 reference becomes 480.
            return new Vector2(
                target.x / Screen.width * referenceResolution.x,
                target.y / Screen.height * referenceResolution.y);
        }

        private static bool IsTouching()
        {
            if (Application.isMobilePlatform)
                return Input.touchCount > 0;
            return Input.touchCount > 0 || Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) ||
                   Input.GetMouseButtonUp(0);
        }

        private static Vector2 GetPosition()
        {
            return Application.isMobilePlatform ? Input.touches[0].position : (Vector2)Input.mousePosition;
        }

        private static TouchPhase GetPhase()
        {
            if (Application.isMobilePlatform)
                return Input.touches[0].phase;
            // The mouse has no separate moved phase: any held frame that is neither press nor
            // release counts as Moved.
            if (Input.GetMouseButtonDown(0))
                return TouchPhase.Began;
            if (Input.GetMouseButtonUp(0))
                return TouchPhase.Ended;
            return TouchPhase.Moved;
        }
    }
}

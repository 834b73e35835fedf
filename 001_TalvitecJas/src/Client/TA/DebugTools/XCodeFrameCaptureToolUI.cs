/*
 * Draws a draggable immediate-mode GUI window that lets a user pick a frame count from 1 to 5 and
 * request a capture through XCodeFrameCaptureTool. Window and button sizes scale with screen
 * height relative to the reference values, and the window is placed from the alignment and offset
 * settings. Placement runs at Start and again from OnGUI whenever one of those three settings
 * differs from its cached copy; otherwise the window keeps the position that dragging leaves in
 * the rect GUI.Window returns. Update calls the tool's frame-end hook before its frame-begin hook
 * once per frame.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.TA.DebugTools
{
    public class XCodeFrameCaptureToolUI : MonoBehaviour
    {
        [Header("Reference Values")]
        [SerializeField]
        uint referenceScreenHeight = 1080;
        [SerializeField]
        uint referenceButtonHeight = 100;

        [Header("Alignment")]
        [SerializeField]
        private HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;
        [SerializeField]
        private VerticalAlignment verticalAlignment = VerticalAlignment.Middle;
        [SerializeField]
        private Vector2 posOffset = Vector2.zero;

        /// <summary>
        /// The settings last used for placement. OnGUI compares them with the serialized fields to
        /// detect edits made in the inspector during play mode.
        /// </summary>
        private HorizontalAlignment _horizontalAlignmentCache = HorizontalAlignment.Center;
        private VerticalAlignment _verticalAlignmentCache = VerticalAlignment.Middle;
        private Vector2 _posOffsetCache = Vector2.zero;

        private uint _frameCount = 1;
        /// <summary>
        /// The initial size is replaced by UpdateScreenDependentParams before the first draw.
        /// </summary>
        private Rect _windowRect = new Rect(0, 0, 100, 50);
        private int _buttonSize;
        
        private void Start()
        {
            UpdateScreenDependentParams();
            SetDefaultPosition();
        }
        
        // Store screen-size dependant params to set them in one place
        // and to make the tool dynamically adjust its size for any screen resolution
        private void UpdateScreenDependentParams()
        {
            // Casting to float avoids integer division. Example: a screen height of 2160 with
            // reference 1080 gives 2.0, so buttons are 200 pixels and the window is 1000 by 400.
            float resCoef = Screen.height / (float)referenceScreenHeight;
            _buttonSize = (int)(resCoef * referenceButtonHeight);
            
            // These values are set to have enough space in the GUI for these dimensions
            _windowRect.width = _buttonSize * 5;
            _windowRect.height = _buttonSize * 2;
        }
        
        private void SetDefaultPosition()
        {
            _horizontalAlignmentCache = horizontalAlignment;
            _verticalAlignmentCache = verticalAlignment;
            _posOffsetCache = posOffset;
            
            float newXPos;
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    newXPos = 0;
                    break;
                case HorizontalAlignment.Center:
                    // Screen.width / 2 is integer division, so an odd width of 1921 gives 960
                    // before the half window width is subtracted.
                    newXPos = Screen.width / 2 - (_windowRect.width / 2);
                    break;
                case HorizontalAlignment.Right:
                    newXPos = Screen.width - _windowRect.width;
                    break;
                default:
                    // Enum values outside the three named ones keep the current x.
                    newXPos = _windowRect.x;
                    break;
            }
            _windowRect.x = newXPos;

            float newYPos;
            switch (verticalAlignment)
            {
                case VerticalAlignment.Upper:
                    newYPos = 0;
                    break;
                case VerticalAlignment.Middle:
                    newYPos = Screen.height / 2 - (_windowRect.height / 2);
                    break;
                case VerticalAlignment.Lower:
                    newYPos = Screen.height - _windowRect.height;
                    break;
                default:
                    newYPos = _windowRect.y;
                    break;
            }
            _windowRect.y = newYPos;
            // The offset is added after alignment, so it shifts the window away from the aligned
            // spot, not from the screen origin.
            _windowRect.position += posOffset;
        }

        private void Update()
        {
            XCodeFrameCaptureTool.OnFrameEnd();
            XCodeFrameCaptureTool.OnFrameBegin();
        }

        private void OnGUI()
        {
            // Only width and height change here. A resolution change therefore resizes the window
            // without moving it, unless a placement setting also changed.
            UpdateScreenDependentParams();
            
            // Reset pos to defaults if UI parameters are changed in the editor in play mode
            if(horizontalAlignment != _horizontalAlignmentCache || verticalAlignment != _verticalAlignmentCache || posOffset != _posOffsetCache)
            {  
                SetDefaultPosition();
            }
            // Font size is 30% of the button size, so 200 gives 60. The skin is the shared
            // GUI.skin, so this also affects later GUI drawing in the same OnGUI pass.
            int fontSize = (int)(_buttonSize * 0.3);
            GUI.skin.label.fontSize = fontSize;
            GUI.skin.button.fontSize = fontSize;
            // Storing the returned rect keeps the position where the user dragged the window.
            _windowRect = GUI.Window(0, _windowRect, WindowFunction, "");
        }
        void WindowFunction(int windowID)
        {
            // Only a top strip one button high starts a drag, which keeps the buttons below it
            // clickable.
            GUI.DragWindow(new Rect(0, 0, _windowRect.width, _buttonSize));

            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUILayout.BeginVertical();
            GUILayout.Label("XCodeFrameCaptureTool", GUILayout.ExpandHeight(true));
            GUILayout.BeginHorizontal(GUILayout.Height(_buttonSize));
            if (GUILayout.Button("-", GUILayout.ExpandHeight(true)))
            {
                // Decrementing from 1 wraps this uint to its maximum value. That casts to -1 as an
                // int, and the clamp below restores 1.
                _frameCount--;
            }

            if (GUILayout.Button($"Capture {_frameCount} " + (_frameCount > 1 ? "frames" : "frame"),
                GUILayout.ExpandHeight(true)))
            {
                XCodeFrameCaptureTool.CaptureFramesToXCode(_frameCount);
            }

            if (GUILayout.Button("+", GUILayout.ExpandHeight(true)))
            {
                _frameCount++;
            }

            // Runs after all buttons, so the count stays in the 1 to 5 range for the next draw and
            // the next capture request.
            _frameCount = (uint)Mathf.Clamp((int)_frameCount, 1, 5);
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        [System.Serializable]
        private enum HorizontalAlignment
        {
            Left, Center, Right
        }

        [System.Serializable]
        private enum VerticalAlignment
        {
            Upper, Middle, Lower
        }

    }
}

/*
 * Stretches the attached RectTransform over the screen's safe area by turning the safe area's
 * pixel corners into anchor fractions, once, at Start.
 */
using UnityEngine;

namespace Talvitec.Jas
{
    [RequireComponent(typeof(RectTransform))]
    public class FitterSafeArea : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _rectTransform;

        /// <summary>
        /// Fills the serialized reference in the editor when it is empty, so Start can use it
        /// directly.
        /// </summary>
        private void OnValidate()
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
        }

        private void Start()
        {
            var area = Screen.safeArea;
            
            var anchorMin = area.position;
            var anchorMax = anchorMin + area.size;
                
            // Dividing by screen size turns pixels into 0..1 anchors. For example, on a 1080x2340
            // screen with a safe area at (0,100) of size 1080x2140, this gives anchors (0, 0.043)
            // to (1, 0.957).
            anchorMin.x /= Screen.width;
            anchorMin.y /= Screen.height;

            anchorMax.x /= Screen.width;
            anchorMax.y /= Screen.height;

            _rectTransform.anchorMin = anchorMin;
            _rectTransform.anchorMax = anchorMax;
        }
    }
}

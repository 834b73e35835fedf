/*
 * Holds the transform and canvas group of a wave UI element.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewWave : MonoBehaviour
    {
        public RectTransform target;
        public CanvasGroup canvasGroup;
    }
}

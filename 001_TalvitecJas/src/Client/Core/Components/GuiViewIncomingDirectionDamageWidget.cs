/*
 * Holds references to a damage-direction widget's canvas group and root transform.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewIncomingDirectionDamageWidget : MonoBehaviour
    {
        public CanvasGroup widget;
        public RectTransform viewRoot;
    }
}

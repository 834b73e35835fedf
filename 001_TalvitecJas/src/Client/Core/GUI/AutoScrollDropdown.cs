/*
 * After the base dropdown handles a click, scrolls the list's vertical scrollbar to the selected
 * option, unless the clicked object contains a scrollbar or the control is inactive or not
 * interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Talvitec.Jas.Client.Core.GUI
{
    public sealed class AutoScrollDropdown : TMP_Dropdown
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            var selectedObject = eventData.selectedObject;
            if (selectedObject.GetComponentInChildren<Scrollbar>() != null || !IsActive() || !IsInteractable())
                return;

            var scrollbar = gameObject.GetComponentInChildren<ScrollRect>()?.verticalScrollbar;
            if (options.Count <= 1 || scrollbar == null)
                return;

            // Maps the selected index onto 0..1, e.g. value 2 of 5 options gives 2/4 = 0.5. Other
            // scrollbar directions invert it, and the result is never below 0.001.
            var normalized = (float) value / (options.Count - 1);
            var isDirectionUp = scrollbar.direction == Scrollbar.Direction.TopToBottom;
            scrollbar.value = Mathf.Max(0.001f, isDirectionUp ? normalized : 1 - normalized);
        }
    }
}

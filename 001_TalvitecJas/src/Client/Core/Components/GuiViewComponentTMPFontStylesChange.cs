/*
 * Switches a TextMeshPro label's font style between two configured styles as the bool value set by
 * the base class changes.
 */
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentTMPFontStylesChange : GuiViewComponentBoolBase
    {
        [SerializeField] private TextMeshProUGUI label;
        [SerializeField] private FontStyles trueState;
        [SerializeField] private FontStyles falseState;
        
        protected override void SetValue(bool value)
        {
            label.fontStyle = value ? trueState : falseState;
        }
    }
}

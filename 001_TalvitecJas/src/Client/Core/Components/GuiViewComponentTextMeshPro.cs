/*
 * Shows model text in a TextMeshPro label, optionally wrapped by a composite format string.
 */
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentTextMeshPro : GuiViewComponentTextBase
    {
        [FormerlySerializedAs("_label")]
        [UnityEngine.SerializeField]
        private TMPro.TextMeshProUGUI label;
        [FormerlySerializedAs("_format")]
        [UnityEngine.SerializeField]
        private string format;

        protected override void SetText(string text)
        {
            // With format "Lvl {0}" and text "5" the label shows "Lvl 5"; with a null or empty
            // format the text is shown as is.
            label.text = string.IsNullOrEmpty(format) ?  text: string.Format(format, text);
        }
    }
}

/*
 * Puts the text from the text base class into a legacy UGUI Text label.
 */
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentText : GuiViewComponentTextBase
    {
        [FormerlySerializedAs("_label")]
        [UnityEngine.SerializeField]
        private Text label;
        
        protected override void SetText(string text)
        {
            label.text = text;
        }      
    }
}

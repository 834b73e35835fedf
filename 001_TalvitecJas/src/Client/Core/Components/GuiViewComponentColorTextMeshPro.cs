/*
 * Applies each color passed to ChangeColor to a TextMeshPro UI label, alpha included.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentColorTextMeshPro : GuiViewComponentColorBase
    {
        [FormerlySerializedAs("_label")]
        [SerializeField]
        private TextMeshProUGUI label;

        protected override void ChangeColor(Color color)
        {
            label.color = color;
        }
    }
}

/*
 * Applies each color passed to ChangeColor to a single Image, alpha included.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentColorImage : GuiViewComponentColorBase
    {
        [FormerlySerializedAs("_image")]
        [SerializeField]
        private Image image;

        protected override void ChangeColor(Color color)
        {
            image.color = color;
        }
    }
}

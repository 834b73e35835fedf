/*
 * Applies the model color, alpha included, to every Image in the array.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentColorImages : GuiViewComponentColorBase
    {
        [SerializeField]
        private Image[] images;

        protected override void ChangeColor(Color color)
        {
            foreach (var image in images)
            {
                image.color = color;
            }
        }

        /// <summary>
        /// Replacing the array does not repaint anything; the new images take the color on the next
        /// model change.
        /// </summary>
        public void SetImages(Image[] newImages)
        {
            images = newImages;
        }
    }
}

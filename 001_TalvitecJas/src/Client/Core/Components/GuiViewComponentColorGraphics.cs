/*
 * Applies the model color to every listed Graphic. When preserveAlpha is set, the color's alpha is
 * replaced with each graphic's current alpha, so only RGB comes from the model.
 */
using Talvitec.Jas.Client.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentColorGraphics : GuiViewComponentColorBase
    {
        [SerializeField]
        private Graphic[] images;

        [SerializeField]
        private bool preserveAlpha;

        protected override void ChangeColor(Color color)
        {
            foreach (var image in images)
            {
                image.color = preserveAlpha ? color.WithAlpha(image.color.a) : color;
            }
        }
    }
}

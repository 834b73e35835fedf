/*
 * Paints all listed graphics with onColor or offColor, depending on the boolean model value after
 * any inversion by the base class.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentColorSwitcher : GuiViewComponentBoolBase
    {
        [SerializeField]
        private Graphic[] elements;
        
        [SerializeField]
        private Color onColor;

        [SerializeField]
        private Color offColor;

        protected override void SetValue(bool value)
        {
            var color = value ? onColor : offColor;
            foreach (var e in elements)
            {
                // Empty array slots are skipped, so unassigned entries do not stop the loop.
                if (e == null) { continue; }
                e.color = color;
            }
        }
    }
}

/*
 * Shows the model's strings in a TextMeshPro label. When format is empty they are joined with
 * spaces; otherwise they are format arguments, so "{0}/{1}" with ["3", "5"] gives "3/5".
 */
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentArrayTextMeshPro : GuiViewComponentArrayTextBase
    {
        [SerializeField]
        private TextMeshProUGUI label;

        [SerializeField]
        private string format;

        protected override void SetText(string[] args)
        {
            // Array covariance lets the string[] be passed as the params object[], so each string
            // becomes a separate format argument rather than a single one.
            object[] objects = args;
            label.text =
                string.IsNullOrEmpty(format) ? string.Join(' ', args) : string.Format(format, objects);
        }
    }
}

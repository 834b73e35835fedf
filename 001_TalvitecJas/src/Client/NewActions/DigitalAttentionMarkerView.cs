/*
 * Marker view showing the count as a number; the root object is shown only for counts above 0,
 * while the label is updated either way.
 */
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public class DigitalAttentionMarkerView : GuiAttentionMarkerView
    {
        [SerializeField] private TextMeshProUGUI label;
        [SerializeField] private GameObject viewRoot;

        protected override void UpdateView(int count)
        {
            base.UpdateView(count);

            label.text = count.ToString();
            viewRoot.SetActive(count > 0);
        }
    }
}

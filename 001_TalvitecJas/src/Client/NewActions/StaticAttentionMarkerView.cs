/*
 * Marker view that only toggles its root object: visible for counts above 0, hidden for 0 or less.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public class StaticAttentionMarkerView : GuiAttentionMarkerView
    {
        [SerializeField] private GameObject viewRoot;

        protected override void UpdateView(int count)
        {
            base.UpdateView(count);

            viewRoot.SetActive(count > 0);
        }
    }
}

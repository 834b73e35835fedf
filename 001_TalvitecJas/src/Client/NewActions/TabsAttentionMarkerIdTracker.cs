/*
 * Mirrors a GUI tab's view-model ID into TrackId: Init subscribes to the ID's changes and copies
 * the current value, and Dispose removes the subscription.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public class TabsAttentionMarkerIdTracker : AttentionMarkerIdTracker
    {
        [SerializeField] private GUIViewTab tab;

        public override void Init()
        {
            tab.ViewModel.ID.OnValueChanged.AddSubscription(HandleChangeId);

            // Copy once now, since the subscription only fires on later changes.
            UpdateId();
        }

        private void HandleChangeId(object sender, GenericEventArg<string> args)
        {
            UpdateId();
        }

        private void UpdateId()
        {
            TrackId.Value = tab.ViewModel.ID.Value;
        }

        public override void Dispose()
        {
            tab.ViewModel.ID.OnValueChanged.RemoveSubscription(HandleChangeId);
        }
    }
}

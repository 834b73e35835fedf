/*
 * Base marker view that keeps an attention count on screen for one id. Init starts the id tracker,
 * subscribes to id changes and to the service's change broadcast, then draws once. Every event
 * asks the service again for the count from the configured resolver. Uninit removes both
 * subscriptions and disposes the tracker.
 */
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class GuiAttentionMarkerView : MonoBehaviour, IGuiViewAnimationComponent, INeedInjection
    {
        [SerializeField] private AttentionMarkerIdTracker idTracker;
        [SerializeField] private BaseAttentionMarkerResolver idResolver;

        [Inject] private readonly IAttentionMarkerService _attentionMarkerService;

        public virtual void Init(IProcessAggregator processAggregator)
        {
            // Init the tracker before the first count so TrackId already holds its id; a tracker
            // that sets its value inside Init does so before the subscription below.
            idTracker.Init();

            idTracker.TrackId.OnValueChanged.AddSubscription(HandleChangeTrackId);
            _attentionMarkerService.OnChangeAttentions.AddSubscription(HandleReceiveNotification);

            // Initial draw, since a value set during tracker Init raises no event here.
            UpdateView(GetAttentionsCount());
        }

        public virtual void Uninit()
        {
            idTracker.TrackId.OnValueChanged.RemoveSubscription(HandleChangeTrackId);

            _attentionMarkerService.OnChangeAttentions.RemoveSubscription(HandleReceiveNotification);

            idTracker.Dispose();
        }

        private void HandleReceiveNotification(object sender, GameEventArgs args)
        {
            UpdateView(GetAttentionsCount());
        }

        private int GetAttentionsCount()
        {
            return _attentionMarkerService.GetAttentionsCount(idResolver, idTracker.TrackId.Value);
        }

        private void HandleChangeTrackId(object sender, GenericEventArg<string> args)
        {
            UpdateView(GetAttentionsCount());
        }

        protected virtual void UpdateView(int count)
        {
        }
    }
}

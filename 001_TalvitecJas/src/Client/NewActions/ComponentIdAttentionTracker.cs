/*
 * Publishes as TrackId the text of one named text component inside a GUI view's model. Init
 * listens for element changes, single additions and range additions to the view's component
 * dictionary, then scans the entries already present. Whenever the entry under the configured key
 * is a text component, the tracker rebinds to that text so later edits flow into TrackId. Dispose
 * drops both subscription sets.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public class ComponentIdAttentionTracker : AttentionMarkerIdTracker
    {
        [SerializeField] private GuiViewComponentContainer view;
        /// <summary>
        /// Key looked up in the component dictionary; the inspector value overrides this default.
        /// </summary>
        [SerializeField] private string id = "attentionMarkerId";

        private readonly SubscribeAggregator _modelSubscriber = new SubscribeAggregator();
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        public override void Init()
        {
            _modelSubscriber.ListenEvent<GenericPairEventArgs<string, ModelComponentBase>>(
                view.Model.ComponentsModels.OnElementChange,
                HandleChangeElement
            );

            _modelSubscriber.ListenEvent<GenericPairEventArgs<string, ModelComponentBase>>(
                view.Model.ComponentsModels.OnAddItem,
                HandleChangeAddItem
            );

            _modelSubscriber.ListenEvent<GenericEventArg<
                    System.Collections.Generic.IDictionary<string, ModelComponentBase>
                >>(
                view.Model.ComponentsModels.OnAddRange,
                HandleChangeAddRange
            );

            // The events only report future changes, so entries present before Init are applied
            // here.
            foreach (var pair in view.Model.ComponentsModels)
                UpdateId(pair.Key, pair.Value);
        }

        private void HandleChangeAddRange(object sender,
            GenericEventArg<System.Collections.Generic.IDictionary<string, ModelComponentBase>> args)
        {
            foreach (var pair in args.Value)
                UpdateId(pair.Key, pair.Value);
        }

        private void HandleChangeAddItem(object sender, GenericPairEventArgs<string, ModelComponentBase> args)
        {
            UpdateId(args.Key, args.Value);
        }

        private void HandleChangeElement(object sender, GenericPairEventArgs<string, ModelComponentBase> args)
        {
            UpdateId(args.Key, args.Value);
        }

        private void UpdateId(string currentId, ModelComponentBase component)
        {
            // Entries under other keys, and a non-text component under this key, are ignored; in
            // the latter case the earlier text binding stays.
            if (currentId == id)
            {
                if (component is ModelComponentText componentText)
                {
                    // Drop the previous text binding first so at most one text component feeds
                    // TrackId at a time.
                    _subscribeAggregator.Unsubscribe();
                    _subscribeAggregator.ListenEvent<string>(componentText.Text, HandleChangeId, true);
                }
            }
        }

        private void HandleChangeId(object sender, GenericEventArg<string> args)
        {
            TrackId.Value = args.Value;
        }

        public override void Dispose()
        {
            _subscribeAggregator.Unsubscribe();
            _modelSubscriber.Unsubscribe();
        }

        [ContextMenu("Print current id")]
        private void PrintCurrentId()
        {
            Debug.Log($"{this}. Id: {TrackId.Value}");
        }
    }
}

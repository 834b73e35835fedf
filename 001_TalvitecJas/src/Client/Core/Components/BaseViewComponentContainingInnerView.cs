/*
 * Mirrors a dictionary of component-container models as child views, one inner view per key. Views
 * are created by a ViewFactoryForComponents under pivot, or under this transform when pivot is
 * unset. Init subscribes to the model's add, remove and clear events, then builds views for
 * entries already present. Uninit unsubscribes and releases every view. Subclasses pick each
 * entry's view through GetViewDescription.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class BaseViewComponentContainingInnerView : GuiViewComponentBase<ModelComponentDictionaryComponentsContainer>
    {
        /// <summary>
        /// Keys match the model's keys, so removal events can find their view; adding a key that
        /// already has a view makes Dictionary.Add throw.
        /// </summary>
        private readonly Dictionary<string, IGuiView> _views = new Dictionary<string, IGuiView>();

        [SerializeField] private ViewFactoryForComponents viewFactory;
        [SerializeField] private Transform pivot;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Model.OnAddItem.AddSubscription(HandleAddItem);
            Model.Model.OnClear.AddSubscription(HandleClear);
            Model.Model.OnRemoveItem.AddSubscription(HandleRemoveItem);
            // Existing entries are built after subscribing, so items present before init still get
            // views.
            foreach (var keyValue in Model.Model)
            {
                AddItem(keyValue.Key, keyValue.Value);
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Model.OnAddItem.RemoveSubscription(HandleAddItem);
            Model.Model.OnClear.RemoveSubscription(HandleClear);
            Model.Model.OnRemoveItem.RemoveSubscription(HandleRemoveItem);
            // Views are released on uninit; a later init rebuilds them from the current model
            // contents.
            RemoveAll();
        }

        private void HandleRemoveItem(object sender, GenericPairEventArgs<string, ModelsComponentContainer> args)
        {
            // The indexer throws if the removed key never got a view.
            var view = _views[args.Key];
            viewFactory.RemoveInnerView(view);
            _views.Remove(args.Key);
        }

        private void HandleClear(object sender, GenericEventArg<IDictionary<string, ModelsComponentContainer>> args)
        {
            RemoveAll();
        }

        private void HandleAddItem(object sender, GenericPairEventArgs<string, ModelsComponentContainer> args)
        {
            AddItem(args.Key, args.Value);
        }

        private void AddItem(string id, ModelsComponentContainer model)
        {
            ViewDescription viewDescription = GetViewDescription(id, model);
            // A null pivot falls back to this component's own transform as the parent.
            var newView = viewFactory.CreateInnerView<GuiComponentedView, ModelsComponentContainer>(viewDescription, model, (pivot == null ? transform : pivot));
            _views.Add(id, newView);
        }

        private void RemoveAll()
        {
            foreach (var pair in _views)
            {
                viewFactory.RemoveInnerView(pair.Value);
            }
            // Cleared only after the loop, because the dictionary can't be modified while it is
            // being enumerated.
            _views.Clear();
        }

        protected abstract ViewDescription GetViewDescription(string id, ModelsComponentContainer model);
    }
}

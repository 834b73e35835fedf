/*
 * Shows a view for whichever component container the model currently holds: it asks the
 * description factory for a description keyed "0", creates an inner view under pivot, and rebuilds
 * that view each time the container property changes. A null container leaves no view, and uninit
 * unsubscribes and removes the current view.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components {
    public class GuiComponentDynamicSubView : GuiViewComponentBase<GuiModelComponentSubComponentContainer> {
        [SerializeField] private ViewDescriptionFactory viewDescriptionFactory;

        [SerializeField] private ViewFactoryForComponents factory;

        [SerializeField] private Transform pivot;

        private GuiComponentedView _view;

        protected override void CustomInit() {
            base.CustomInit();

            Model.ComponentContainer.OnValueChanged.AddSubscription(HandleChangeComponentContainer);
            
            // Builds at once for a container set before init; the subscription above handles later
            // changes.
            TryCreateView();
        }

        private void TryCreateView() {
            if (Model.ComponentContainer.Value is null)
                return;
            
            var description = viewDescriptionFactory.GetViewDescription("0", Model.ComponentContainer.Value);
            _view = factory.CreateInnerView<GuiComponentedView, ModelsComponentContainer>(description, Model.ComponentContainer.Value, pivot);
        }

        private void TryRemoveView() {
            if (_view != null){
                factory.RemoveInnerView(_view);
                _view = null;
            }
        }
        
        private void HandleChangeComponentContainer(object sender, GenericEventArg<ModelsComponentContainer> args) {
            // Removing first keeps at most one inner view alive; a change to null ends with no
            // view at all.
            TryRemoveView();
            TryCreateView();
        }
        
        protected override void CustomUninit()
        {
            base.CustomUninit();
            
            Model.ComponentContainer.OnValueChanged.RemoveSubscription(HandleChangeComponentContainer);
            TryRemoveView();
        }
    }
}

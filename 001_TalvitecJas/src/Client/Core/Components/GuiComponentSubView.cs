/*
 * Binds a fixed, serialized inner view to the model's current component container through the
 * factory, and rebinds it whenever the container property changes by removing the view from the
 * factory and adding it again with the new container. Uninit unsubscribes and removes the view.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components {
    public class GuiComponentSubView : GuiViewComponentBase<GuiModelComponentSubComponentContainer> {
        [SerializeField] private GuiComponentedView view;

        [SerializeField] private ViewFactoryForComponents factory;

        protected override void CustomInit() {
            base.CustomInit();
            
            Model.ComponentContainer.OnValueChanged.AddSubscription(HandleChangeComponentContainer);
            // There is no null check here, so the view is added with whatever the container holds
            // at init, including null.
            factory.AddInnerView<GuiComponentedView, ModelsComponentContainer>(view, Model.ComponentContainer.Value);
        }
        
        private void HandleChangeComponentContainer(object sender, GenericEventArg<ModelsComponentContainer> args) {
            // Removal must precede the add so the same view instance is never registered with the
            // factory twice.
            factory.RemoveInnerView(view);
            factory.AddInnerView<GuiComponentedView, ModelsComponentContainer>(view, args.Value);
        }

        protected override void CustomUninit() {
            base.CustomUninit();
            
            Model.ComponentContainer.OnValueChanged.RemoveSubscription(HandleChangeComponentContainer);
            factory.RemoveInnerView(view);
        }
        
        [ContextMenu("Print is init")]
        private void CheckInit() {
            Debug.Log($"Is init: {Model != null}");
        }
    }
}

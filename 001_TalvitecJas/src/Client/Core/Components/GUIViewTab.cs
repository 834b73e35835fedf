/*
 * Binds a tab model to its prefab: on init it writes the tab id into a text component registered
 * as "tabId" in the model's container, then initialises the serialized container view against that
 * container.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components {
    public class GUIViewTab : GuiViewShooterBase<GUIModelTab> {
        [FormerlySerializedAs("_componentContainer")] 
        [SerializeField] private GuiViewComponentContainer componentContainer;

        protected override void CustomInit() {
            base.CustomInit();

            // The text is copied once here; later changes to ID are not forwarded, because nothing
            // subscribes to it.
            ViewModel.ComponentContainer.RegistryComponent<ModelComponentText>("tabId", new ModelComponentText()).Text.Value = ViewModel.ID.Value;
            componentContainer.Init(ViewModel.ComponentContainer, ProcessAggregator);
        }

        protected override void CustomUninit() {
            base.CustomUninit();
            
            componentContainer.Uninit();
        }

        [ContextMenu("Print current tab id")]
        private void PrintCurrentId() {
            Debug.Log("Tab id: " + ViewModel.ID.Value);
        }
    }
}

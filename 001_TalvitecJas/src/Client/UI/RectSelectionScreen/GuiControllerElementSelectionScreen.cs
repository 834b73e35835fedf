/*
 * On init, registers the controller in the bus references under a fixed global id so other code
 * can look it up, and removes it on uninit. Select stores a RectTransform in the "references"
 * view-model component under the key "rect", so it only works after CustomInit.
 */
using Talvitec.Jas.Client.Applications.Managers.BusReferences;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.RectSelectionScreen {
    public class GuiControllerElementSelectionScreen : GuiControllerShooterBase<ModelsComponentContainer> {
        const string GlobalSelectionId = "guiElementSelection";
        [Inject]
        IBusReferences _references;

        ModelComponentReferences _rectReference;

        public void Select(RectTransform rectTransform) {
            _rectReference.References.Add("rect", rectTransform);
        } 

        protected override void CustomInit() {
            base.CustomInit();
            _rectReference = ViewModel.RegistryComponent("references", new ModelComponentReferences());
            _references.Registry(GlobalSelectionId, this);
        }

        protected override void CustomUninit() {
            base.CustomUninit();
            _references.UnRegistry(GlobalSelectionId);
        }
    }
}

/*
 * Gives the base class one ViewDescription built from the serialized viewName, the same for every
 * id and model.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentContainingInnerView : BaseViewComponentContainingInnerView
    {
        [SerializeField] private string viewName;

        private ViewDescription _viewDescription;

        protected override void CustomInit()
        {
            // Created before base.CustomInit runs, so GetViewDescription already returns it if
            // base initialization asks for it.
            _viewDescription = ViewDescription.Create(viewName);
            base.CustomInit();
        }

        protected override ViewDescription GetViewDescription(string id, ModelsComponentContainer model)
        {
            return _viewDescription;
        }
    }
}

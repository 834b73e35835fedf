/*
 * Lets a ViewDescriptionFactory choose the ViewDescription for each id and model, instead of using
 * a fixed view name.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentContainingInnerViewWithViewDescriptionFactory : BaseViewComponentContainingInnerView
    {
        [SerializeField]
        private ViewDescriptionFactory viewDescriptionFactory;

        protected override ViewDescription GetViewDescription(string id, ModelsComponentContainer model)
        {
            return viewDescriptionFactory.GetViewDescription(id, model);
        }
    }
}

/*
 * Keeps one boolean model per HudElement value, registered in the view model under the element's
 * name, so a view can show a guide per HUD part. ShowGuides and HideGuides only flip that flag,
 * and they rely on CustomInit having filled _elements first.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay.UI;

namespace Talvitec.Jas.Client.UI.CoreTutorial
{
    public sealed class GuiControllerTutorialHudGuides : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private readonly Dictionary<HudElement, ModelComponentBool> _elements = new();

        protected override void CustomInit()
        {
            base.CustomInit();
            // Enum.GetValues yields each defined HudElement, so every element gets a flag before
            // any show or hide call.
            foreach (var element in (HudElement[])Enum.GetValues(typeof(HudElement)))
                _elements.Add(element, ViewModel.RegistryComponent<ModelComponentBool>(element.ToString(), new ModelComponentBool()));
        }

        public void ShowGuides(HudElement element)
        {
            _elements[element].Value.Value = true;
        }

        public void HideGuides(HudElement element)
        {
            _elements[element].Value.Value = false;
        }
    }
}

/*
 * Shows a localized string in a TextMeshPro label. It looks up a fixed localizationKey through the
 * injected localization manager and passes the model text as the parameter. The label is refreshed
 * at init and on every text change.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.Localizations;
using TMPro;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentLocalizedTextMeshProTextWithParameter : GuiViewComponentBase<ModelComponentText>, INeedInjection
    {
        [SerializeField]
        private TextMeshProUGUI label;

        [SerializeField]
        private string localizationKey;

        [Inject]
        private ILocalizationManager _localizationManager;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Text.OnValueChanged.AddSubscription(HandleTextChanged);

            UpdateText(Model.Text.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Text.OnValueChanged.RemoveSubscription(HandleTextChanged);
        }

        private void HandleTextChanged(object sender, GenericEventArg<string> args)
        {
            // The whole translation is built again each time the parameter text changes.
            UpdateText(Model.Text.Value);
        }

        private void UpdateText(string parameter)
        {
            label.text = _localizationManager.GetTranslate(localizationKey, parameter);
        }
    }
}

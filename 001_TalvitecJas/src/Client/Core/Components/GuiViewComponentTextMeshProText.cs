/*
 * Mirrors a text model value into a TextMeshPro label. It sets the label on init and again on each
 * change notification, and unsubscribes on uninit.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentTextMeshProText : GuiViewComponentBase<ModelComponentText>
    {
        [FormerlySerializedAs("_label")]
        [UnityEngine.SerializeField]
        private TextMeshProUGUI label;

        protected override void CustomInit()
        {
            base.CustomInit();
            
            Model.Text.OnValueChanged.AddSubscription(HandleTextChanged);
            
            // Assigned after subscribing so the label starts with the current value.
            label.text = Model.Text.Value;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Text.OnValueChanged.RemoveSubscription(HandleTextChanged);
        }

        private void HandleTextChanged(object sender, GenericEventArg<string> args)
        {
            // Reads the model value rather than the event argument.
            label.text = Model.Text.Value;
        }
    }
}

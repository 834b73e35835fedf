/*
 * Shows one set of GameObjects and hides another depending on whether the model's text exactly
 * equals a configured value. The state is applied once at init and again on every text change
 * until CustomUninit unsubscribes.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentObjectsToggleOnTextMatch : GuiViewComponentBase<ModelComponentText>
    {
        [SerializeField]
        private string targetValue;
        [SerializeField]
        private GameObject[] whenActive;
        [SerializeField]
        private GameObject[] whenDisabled;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Text.OnValueChanged.AddSubscription(HandleChangeValue);
            // The current text is applied right after subscribing, so the objects start in the
            // correct state even before the first change.
            SetValue(Model.Text.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Text.OnValueChanged.RemoveSubscription(HandleChangeValue);
        }

        private void HandleChangeValue(object sender, GenericEventArg<string> args)
        {
            SetValue(args.Value);
        }

        private void SetValue(string value)
        {
            // string.Equals is ordinal and case-sensitive, so "Win" and "win" do not match; null
            // text also counts as no match, which shows the whenDisabled objects.
            var isActive = value != null && value.Equals(targetValue);
            
            foreach (var obj in whenActive)
            {
                // Null array entries are skipped rather than throwing, so empty slots left in the
                // inspector are harmless.
                if (obj == null) continue;
                
                obj.SetActive(isActive);
            }
            
            foreach (var obj in whenDisabled)
            {
                if (obj == null) continue;
                
                obj.SetActive(!isActive);
            }
        }
    }
}

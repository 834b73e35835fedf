/*
 * Binds a TextMeshPro input field to a text model in both directions without feedback loops. User
 * edits are trimmed to a length limit and sent out as an intent event rather than written to the
 * model. Model text changes are pushed into the field with SetTextWithoutNotify, so they do not
 * raise the field's change event again.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelTextInputComponent : ModelComponentBase
    {
        /// <summary>
        /// Raised with the user's edited text; the model's Text is not changed by the view itself.
        /// </summary>
        public IGameEvent<GameEventSimpleArg<string>> IntentTextChange { get; } = new GameEvent<GameEventSimpleArg<string>>();
        public NotifierProperty<string> Text { get; } = new NotifierProperty<string>(TypeDispatchEventMode.ValueChange, null, null);
    }

    public class GuiViewComponentTmpInputField : GuiViewComponentBase<ModelTextInputComponent>
    {
        [SerializeField] protected TMP_InputField inputField;
        /// <summary>
        /// Maximum text length; 0 or less means no limit.
        /// </summary>
        [SerializeField] private int maxLength;

        protected override void CustomInit()
        {
            base.CustomInit();
            inputField.SetTextWithoutNotify(Model.Text.Value);
            Model.Text.OnValueChanged.AddSubscription(HandleTextChange);
            inputField.onValueChanged.AddListener(HandleInputChange);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Text.OnValueChanged.RemoveSubscription(HandleTextChange);
            // Removes every listener on the field's change event, not only the one added in
            // CustomInit.
            inputField.onValueChanged.RemoveAllListeners();
        }

        private void HandleInputChange(string nValue)
        {
            var finalValue = nValue;
            if (maxLength > 0 && finalValue.Length > maxLength)
            {
                // With maxLength 5, typing "abcdef" yields "abcde", which is written back to the
                // field and dispatched.
                finalValue = finalValue.Substring(0, maxLength);
            }
            inputField.SetTextWithoutNotify(finalValue);
            
            Model.IntentTextChange.Dispatch(this, new GameEventSimpleArg<string>(finalValue));
        }

        private void HandleTextChange(object sender, GenericEventArg<string> args)
        {
            inputField.SetTextWithoutNotify(args.Value);
        }
    }
}

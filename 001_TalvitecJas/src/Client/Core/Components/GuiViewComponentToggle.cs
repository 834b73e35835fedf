/*
 * Binds a UI Toggle to a bool model. User clicks are sent out as an intent event, and model
 * changes set the toggle without notifying, so the two paths do not trigger each other.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelToggleInputComponent : ModelComponentBase
    {
        /// <summary>
        /// Raised with the toggle's new state when the user changes it; the view itself does not
        /// write Value.
        /// </summary>
        public IGameEvent<GameEventSimpleArg<bool>> IntentToggleChanged { get; } = new GameEvent<GameEventSimpleArg<bool>>();
        public NotifierProperty<bool> Value { get; } = new NotifierProperty<bool>(TypeDispatchEventMode.ValueChange, null, null);
    }

    public sealed class GuiViewComponentToggle: GuiViewComponentBase<ModelToggleInputComponent>
    {
        [SerializeField] private Toggle _toggle;

        protected override void CustomInit()
        {
            base.CustomInit();
            // Set without notify so the initial sync does not dispatch an intent.
            _toggle.SetIsOnWithoutNotify(Model.Value.Value);
            Model.Value.OnValueChanged.AddSubscription(HandleValueChange);
            _toggle.onValueChanged.AddListener(HandleInputChange);
        }

        private void HandleValueChange(object sender, GenericEventArg<bool> args)
        {
            _toggle.SetIsOnWithoutNotify(args.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleValueChange);
            // Removes all listeners on the toggle's change event, including any added outside this
            // view.
            _toggle.onValueChanged.RemoveAllListeners();
        }

        private void HandleInputChange(bool value)
        {
            Model.IntentToggleChanged.Dispatch(this, new GameEventSimpleArg<bool>(value));
        }
    }
}

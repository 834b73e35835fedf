/*
 * Runs a pointer-driven button state machine over a component container: pointer events from an
 * "events" component set hover and pressed flags, and UpdateState picks one state name by priority
 * and mirrors it into a "state" text component and one boolean flag per state. Init registers the
 * disable, selected, state and events components, subscribes the handlers, then registers flags
 * for the five built-in states plus any custom states. SetDisable, SetSelect and SetDefaultState
 * change an input and recompute. OnClick fires only when the displayed state allows it. When a
 * button id is given, the container is also published into a parent container under that id.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiComponentButton : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        public GameEvent<GameEventArgs> OnClick { get; } = new();

        public const string StateNormal = "normal";
        private const string StateHover = "hover";
        private const string StatePressed = "pressed";
        private const string StateSelected = "selected";
        private const string StateDisable = "disable";
        
        /// <summary>
        /// Extra state names that get their own flag; they can become the displayed state only
        /// through SetDefaultState.
        /// </summary>
        private readonly List<string> _customStates;
        private readonly string _buttonId; 
        private readonly ModelsComponentContainer _parentContainer;

        private ModelComponentBool _disableComponent;
        private bool _hoverNow;
        private bool _pressedNow;
        private ModelComponentBool _selectComponent;
        private ModelComponentText _stateComponent;
        /// <summary>
        /// State shown when no disable, select, press or hover applies; reset to normal on every
        /// init.
        /// </summary>
        private string _defaultState;
        private readonly SubscribeAggregator _subscribeAggregator = new();
        
        private readonly Dictionary<string, ModelComponentBool> _stateFlags = new();

        public GuiComponentButton(string buttonId, ModelsComponentContainer parentContainer, List<string> customStates = null)
        {
            _buttonId = buttonId;
            _parentContainer = parentContainer;
            _customStates = customStates;
        }

        /// <summary>
        /// This form leaves _buttonId null, so init skips publishing to a parent container and
        /// _parentContainer is never read.
        /// </summary>
        public GuiComponentButton() {
        }

        /// <summary>
        /// Reads the displayed state, so it is false while the button is disabled even if the
        /// select flag is set.
        /// </summary>
        public bool Selected => _stateComponent.Text.Value == StateSelected;
        public bool CanClickAtSelection { get; set; }
        
        protected override void CustomInit()
        {
            base.CustomInit();
            
            _defaultState = StateNormal;
            // Emptying the flag dictionary first lets a re-init register flags again without
            // Dictionary.Add throwing on duplicate keys.
            Clear();

            var componentContainer = Model.ComponentContainer.Value;
            // A null or empty id skips publishing; otherwise the parent gets a sub-container
            // component under the id that points at this button's container.
            if (!string.IsNullOrEmpty(_buttonId)) {
                var model = _parentContainer.RegistryComponent<GuiModelComponentSubComponentContainer>(_buttonId, new GuiModelComponentSubComponentContainer());
                model.ComponentContainer.Value = componentContainer;
            }
            
            _disableComponent = componentContainer.RegistryComponent<ModelComponentBool>(StateDisable, new ModelComponentBool());
            _selectComponent = componentContainer.RegistryComponent<ModelComponentBool>(StateSelected, new ModelComponentBool());
            _stateComponent = componentContainer.RegistryComponent<ModelComponentText>("state", new ModelComponentText());

            var events = componentContainer.RegistryComponent<ModelComponentUIEvents>("events", new ModelComponentUIEvents());
            _subscribeAggregator.ListenEvent(events.OnPointerClick, HandleClick);
            _subscribeAggregator.ListenEvent(events.OnPointerDown, HandlePointerDown);
            _subscribeAggregator.ListenEvent(events.OnPointerUp, HandlePointerUp);
            _subscribeAggregator.ListenEvent(events.OnPointerEnter, HandlePointerEnter);
            _subscribeAggregator.ListenEvent(events.OnPointerExit, HandlePointerExit);
            
            // Each flag is registered as name + "State", e.g. "hoverState"; a custom state equal
            // to a built-in name makes _stateFlags.Add throw.
            foreach (var state in AllStates)
                RegistryStateFlag(state);

            if (_customStates != null)
                foreach (var state in _customStates)
                    RegistryStateFlag(state);

            // Calls SetState directly rather than UpdateState, so disable and select values
            // already in the container are not applied until the next update.
            SetState(_defaultState);
        }

        private void RegistryStateFlag(string state)
        {
            var flag = Model.ComponentContainer.Value.RegistryComponent<ModelComponentBool>(state + "State", new ModelComponentBool());
            _stateFlags.Add(state, flag);
        }

        private void Clear()
        {
            _stateFlags.Clear();
            _hoverNow = false;
            _pressedNow = false;
        }

        public void SetDisable(bool disable)
        {
            _disableComponent.Value.Value = disable;
            UpdateState();
        }

        public void SetDefaultState(string state)
        {
            _defaultState = state;
            UpdateState();
        }

        public void SetSelect(bool select)
        {
            _selectComponent.Value.Value = select;
            UpdateState();
        }

        private void SetState(string state)
        {
            _stateComponent.Text.Value = state;

            // Keys are unique, so exactly one flag turns true when the state matches a registered
            // name; a name with no flag leaves all flags false.
            foreach (var (s, componentBool) in _stateFlags)
                componentBool.Value.Value = state == s;
        }

        /// <summary>
        /// Priority, highest first: disable, selected, pressed, hover, default. Example: hovering a
        /// selected button keeps it "selected"; after SetSelect(false) it becomes "hover".
        /// </summary>
        private void UpdateState()
        {
            if (_disableComponent.Value.Value)
            {
                SetState(StateDisable);
                return;
            }

            if (_selectComponent.Value.Value){
                SetState(StateSelected);
                return;
            }

            if (_pressedNow)
            {
                SetState(StatePressed);
                return;
            }

            if (_hoverNow)
            {
                SetState(StateHover);
                return;
            }

            SetState(_defaultState);
        }

        private void HandlePointerUp(object sender, GameEventArgs args)
        {
            _pressedNow = false;
            UpdateState();
        }

        private void HandlePointerDown(object sender, GameEventArgs args)
        {
            _pressedNow = true;
            UpdateState();
        }

        private void HandlePointerExit(object sender, GameEventArgs args)
        {
            _hoverNow = false;
            // Leaving the button also cancels the press, so the state falls back to default even
            // if the pointer is still held down.
            _pressedNow = false;
            UpdateState();
        }

        private void HandlePointerEnter(object sender, GameEventArgs args)
        {
            _hoverNow = true;
            UpdateState();
        }

        private void HandleClick(object sender, GameEventArgs args)
        {
            // Checks the displayed state, not the raw flags: a disabled button swallows clicks,
            // and a selected one dispatches only when CanClickAtSelection is true.
            if (_stateComponent.Text.Value == StateDisable)
                return;

            if (_stateComponent.Text.Value == StateSelected && !CanClickAtSelection)
                return;
            
            OnClick.Dispatch(this, GameEventArgs.Empty);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // This aggregator is separate from the base class's, so it must be drained here for
            // the pointer handlers to detach.
            _subscribeAggregator.Unsubscribe();
        }

        private static readonly string[] AllStates = {StateNormal, StateHover, StatePressed, StateSelected, StateDisable};
    }
}

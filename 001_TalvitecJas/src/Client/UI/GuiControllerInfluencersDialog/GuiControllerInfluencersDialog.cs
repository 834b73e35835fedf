/*
 * Drives a dialog with a room-id text input, a region dropdown and start and back buttons, and
 * exposes the two clicks as OnStart and OnBack. Typed text arrives as an intent and is copied into
 * the input's Text. Each change of that Text recomputes the "state" bool, which is true only while
 * the room id is non-empty. Callers read the chosen values through RoomId and RegionId.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.GuiControllerInfluencersDialog
{
    [PublicAPI]
    public class GuiControllerInfluencersDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnStart { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnBack  { get; } = new GameEvent<GameEventArgs>();

        /// <summary>
        /// Upper-cased on every read, so "ab12" typed in is returned as "AB12" while the stored
        /// text keeps its case.
        /// </summary>
        public string RoomId   => _roomIdComponent.Text.Value.ToUpper();
        public string RegionId => _regionIdComponent.Text.Value;

        private ModelComponentDropdown  _regionIdComponent;
        private ModelTextInputComponent _roomIdComponent;
        private ModelComponentClicked   _startClickComponent;
        private ModelComponentBool      _stateComponent;

        protected override void CustomInit()
        {
            base.CustomInit();

            var backClickComponent = ViewModel.RegistryComponent("buttonBack", new ModelComponentClicked());
            _startClickComponent = ViewModel.RegistryComponent("button", new ModelComponentClicked());
            _stateComponent = ViewModel.RegistryComponent("state", new ModelComponentBool());
            _regionIdComponent = ViewModel.RegistryComponent("regionId", new ModelComponentDropdown());
            // The region starts as "EN" until the dropdown changes it.
            _regionIdComponent.Text.Value = "EN";
            _roomIdComponent = ViewModel.RegistryComponent("roomId", new ModelTextInputComponent());
            _roomIdComponent.Text.Value = string.Empty;

            // Typed text is only an intent here, and HandleInputRoom commits it into Text, which
            // is the value the next listener watches.
            SubscribeAggregator.ListenEvent(_roomIdComponent.IntentTextChange, HandleInputRoom);
            SubscribeAggregator.ListenEvent(_roomIdComponent.Text, HandleChangeRoomId, true);

            SubscribeAggregator.Redispatch(_startClickComponent.OnEvent, OnStart);
            SubscribeAggregator.Redispatch(backClickComponent.OnEvent,   OnBack);
        }

        private void HandleInputRoom(object sender, GameEventSimpleArg<string> args)
        {
            _roomIdComponent.Text.Value = args.Value;
        }

        private void HandleChangeRoomId(object sender, GenericEventArg<string> args)
        {
            // A null or empty room id gives false, so "" gives false and "A1" gives true.
            _stateComponent.Value.Value = !string.IsNullOrEmpty(_roomIdComponent.Text.Value);
        }
    }
}

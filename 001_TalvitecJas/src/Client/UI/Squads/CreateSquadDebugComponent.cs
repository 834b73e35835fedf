/*
 * A debug panel state with a create-squad button and an owner-player-id text input. CustomInit
 * registers both in the model's container under their view keys, forwards the button's event as
 * OnCreateSquadClick, and copies each requested text change into the input. OnCreateSquadClick
 * listeners can therefore read the typed text from OwnerPlayerId. Both subscriptions are held in
 * one aggregator, and CustomUninit clears it.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.UI.Squads
{
    public class CreateSquadDebugComponent : SquadDebugState
    {
        /// <summary>
        /// Reads the input field set in CustomInit, so this throws if it is read before
        /// initialization.
        /// </summary>
        public string OwnerPlayerId => _playerOwnerComponentInput.Text.Value;
        public GameEvent<GameEventArgs> OnCreateSquadClick { get; } = new GameEvent<GameEventArgs>();
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        private ModelTextInputComponent _playerOwnerComponentInput;

        protected override void CustomInit()
        {
            base.CustomInit();
            ModelComponentClicked button =
                Model.ComponentContainer.Value.RegistryComponent("buttonCreateSquad", new ModelComponentClicked());
            _playerOwnerComponentInput =
                Model.ComponentContainer.Value.RegistryComponent("ownerPlayerIdInput",
                    new ModelTextInputComponent());
            
            _subscribeAggregator.Redispatch(button.OnEvent, OnCreateSquadClick);
            _subscribeAggregator.ListenEvent(_playerOwnerComponentInput.IntentTextChange, HandleChangeOwnerPlayer);
        }

        private void HandleChangeOwnerPlayer(object sender, GameEventSimpleArg<string> args)
        {
            // The input only raises an intent to change its text. The new text reaches Text, and
            // so OwnerPlayerId, only because this handler copies it.
            _playerOwnerComponentInput.Text.Value = args.Value;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _subscribeAggregator.Unsubscribe();
        }
    }
}

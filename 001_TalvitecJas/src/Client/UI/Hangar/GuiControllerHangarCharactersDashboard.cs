/*
 * Keeps a hangar card controller for each character, keyed by ItemId, and tracks one selected and
 * one equipped card. AddCharacter creates and syncs a card, puts its view model into the
 * dashboard's dictionary under the id string, and routes its click to Select. Select and
 * SetEquipped switch the previous card off and the new one on, dispatching an event only when the
 * card actually changes. Highlights can be set for one card or cleared for all.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerHangarCharactersDashboard : GuiControllerComponentBaseWithInnerControllers<ModelComponentDictionaryComponentsContainer>
    {
        /// <summary>
        /// Maps ids to their cards; Select and SetEquipped index it directly and throw
        /// KeyNotFoundException for an id that was never added.
        /// </summary>
        readonly Dictionary<ItemId, GuiControllerHangarCharacter> _characters =
            new Dictionary<ItemId, GuiControllerHangarCharacter>();

        /// <summary>
        /// Holds the click listeners of every card so that CustomUninit can drop them all at once.
        /// </summary>
        readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        private GuiControllerHangarCharacter _equippedCharacter;

        private GuiControllerHangarCharacter _selectedCharacter;

        /// <summary>
        /// Null until the first Select.
        /// </summary>
        public ItemId SelectedCharacterId => _selectedCharacter?.ID;
        public ItemId EquippedCharacterId { get; private set; }

        public void AddCharacter(Character character)
        {
            // The view-model key is the id's string form, while _characters uses the ItemId
            // itself.
            var index = character.Id.ToString();
            var controller = RegistryInnerController(new GuiControllerHangarCharacter(character.Id));
            _subscribeAggregator.ListenEvent(controller.OnClick, HandleClickCharacter);
            controller.Sync(character);
            Model.Model.Add(index, controller.Model.ComponentContainer.Value);
            // A duplicate id makes this Dictionary.Add throw ArgumentException.
            _characters.Add(character.Id, controller);
        }

        public void Select(ItemId characterId)
        {
            // Reselecting the current card does nothing, so OnSelectCharacter fires only when the
            // selection changes, including the very first selection.
            if (_selectedCharacter != null && _selectedCharacter.ID == characterId) return;

            if (_selectedCharacter != null)
                _selectedCharacter.Selected = false;

            _selectedCharacter = _characters[characterId];
            _selectedCharacter.Selected = true;
            OnSelectCharacter.Dispatch(this, _selectedCharacter.ID);
        }

        public void SetEquipped(ItemId characterId)
        {
            // The id is stored before the early return, so it is recorded even when the card is
            // already equipped, but the event is not sent again.
            EquippedCharacterId = characterId;
            if (_equippedCharacter != null && _equippedCharacter.ID == characterId) return;

            if (_equippedCharacter != null)
                _equippedCharacter.Equipped = false;

            _equippedCharacter = _characters[characterId];
            _equippedCharacter.Equipped = true;
            OnChangeEquippedCharacter.Dispatch(this, EquippedCharacterId);
        }

        public void ResetHighlightForAll()
        {
            foreach (var character in _characters.Values)
            {
                character.SetHighlight(false);
            }
        }

        public void SetHighlight(ItemId characterId, bool value)
        {
            // Unknown ids are ignored here, whereas Select and SetEquipped throw for them.
            if (_characters.TryGetValue(characterId, out var character) == false) return;
            
            character.SetHighlight(value);
        }

        public GameEvent<GameEventSimpleArg<ItemId>> OnSelectCharacter { get; } = new GameEvent<GameEventSimpleArg<ItemId>>();
        public GameEvent<GameEventSimpleArg<ItemId>> OnChangeEquippedCharacter { get; } = new GameEvent<GameEventSimpleArg<ItemId>>();

        /// <summary>
        /// A card click selects that card through the same path as an external Select call.
        /// </summary>
        private void HandleClickCharacter(object sender, GameEventSimpleArg<ItemId> args)
        {
            Select(args.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            // Listeners are dropped before the map is cleared; the selected and equipped
            // references are left as they are.
            _subscribeAggregator.Unsubscribe();
            _characters.Clear();
        }
    }
}

/*
 * A hangar dashboard controller that builds one inner item controller per weapon slot or per owned
 * weapon. It tracks the selected and equipped weapon and re-raises the item clicks as its own
 * events. SetupSlots builds the items from a slot-to-weapon map, and AddWeapons builds them from a
 * weapon list. Both sort by weight, reset the weapon order, register each item's component
 * container in the dashboard model and subscribe to the item's click event. Weapon clicks go
 * through Select, which moves the selection mark and raises OnSelectWeapon when selection is
 * enabled, and then raise OnClickWeapon either way. SetEquipped and SetHighlighted push state to
 * the item controllers. CustomUninit unsubscribes all item clicks.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerHangarWeaponsDashboard : GuiControllerComponentBaseWithInnerControllers<ModelComponentDictionaryComponentsContainer>
    {
        /// <summary>
        /// Items created by SetupSlots, keyed by slot number. A repeated slot number makes
        /// Dictionary.Add throw.
        /// </summary>
        private readonly Dictionary<SlotNumber, GuiControllerHangarWeaponItem> _slotsWeaponItems = new Dictionary<SlotNumber, GuiControllerHangarWeaponItem>();
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        /// <summary>
        /// Items created by AddWeapons, keyed by weapon id. Select and SetEquipped read only this
        /// map, so slot items from SetupSlots are never selected or marked equipped.
        /// </summary>
        private readonly Dictionary<ItemId, GuiControllerHangarWeaponItem> _weaponItems = new Dictionary<ItemId, GuiControllerHangarWeaponItem>();
        /// <summary>
        /// Weapon ids in weight order from the latest SetupSlots or AddWeapons call. Empty slots
        /// are excluded.
        /// </summary>
        private readonly List<ItemId> _weaponOrder = new List<ItemId>();
        /// <summary>
        /// Items that currently hold a weapon, from either build path. SetHighlighted looks its ids
        /// up here.
        /// </summary>
        private readonly Dictionary<ItemId, GuiControllerHangarWeaponItem> _controllersWithWeapons = new Dictionary<ItemId, GuiControllerHangarWeaponItem>();

        private GuiControllerHangarWeaponItem _selectedItem;
        /// <summary>
        /// This is false by default, so Select does nothing until ChangeActiveSelectInput(true) is
        /// called.
        /// </summary>
        private bool _selectPossible;

        public GameEvent<GameEventSimpleArg<ItemId>> OnClickWeapon { get; } = new GameEvent<GameEventSimpleArg<ItemId>>();
        public GameEvent<GameEventSimpleArg<SlotNumber>> OnClickSlot { get; } = new GameEvent<GameEventSimpleArg<SlotNumber>>();
        public GameEvent<GameEventSimpleArg<ItemId>> OnSelectWeapon { get; } = new GameEvent<GameEventSimpleArg<ItemId>>();
        public GameEvent<GameEventSimpleArg<ItemId>> OnChangeEquippedWeapon { get; } = new GameEvent<GameEventSimpleArg<ItemId>>();

        /// <summary>
        /// This is null when no item has been selected.
        /// </summary>
        public ItemId SelectedWeaponId => _selectedItem?.Id;

        public ItemId EquippedWeaponId { get; private set; }
        public IReadOnlyList<ItemId> OrderedWeapons => _weaponOrder;

        public void SetupSlots(Dictionary<CharacterWeaponSlot, Weapon> slots)
        {
            // The dictionary is copied into a list because a dictionary has no order to sort.
            var list = new List<KeyValuePair<CharacterWeaponSlot, Weapon>>();
            foreach (var e in slots)
            {
                list.Add(new KeyValuePair<CharacterWeaponSlot, Weapon>(e.Key, e.Value));
            }

            list.Sort(SortByWeight);
            AddWeaponsInner(list);
        }

        public void AddWeapons(List<Weapon> weapons)
        {
            _weaponOrder.Clear();
            _controllersWithWeapons.Clear();
            // The input is copied, so the caller's list keeps its order.
            var sortedWeapons = new List<Weapon>(weapons);
            sortedWeapons.Sort(SortByWeight);
            foreach (var weapon in sortedWeapons)
            {
                var weaponId = weapon.Id;
                GuiControllerHangarWeaponItem guiControllerHangarWeaponItem =
                    RegistryInnerController(new GuiControllerHangarWeaponItem(weaponId));
                guiControllerHangarWeaponItem.ToHasWeaponState(weapon);
                _weaponOrder.Add(weaponId);
                _controllersWithWeapons.Add(weaponId, guiControllerHangarWeaponItem);
                _weaponItems.Add(weaponId, guiControllerHangarWeaponItem);
                _subscribeAggregator.ListenEvent(guiControllerHangarWeaponItem.OnClickItem, HandleWeaponClick);
                Model.Model.Add($"{weaponId}", guiControllerHangarWeaponItem.Model.ComponentContainer.Value);
            }
        }

        private void AddWeaponsInner(List<KeyValuePair<CharacterWeaponSlot, Weapon>> data)
        {
            _weaponOrder.Clear();
            _controllersWithWeapons.Clear();

            // A slot with a null weapon still gets an item, in the empty-slot state, and still
            // raises slot clicks. It is only left out of the weapon order and the weapon map.
            for (int i = 0; i < data.Count; i++)
            {
                var pair = data[i];
                var slotNumber = pair.Key.Number;
                var hasWeaponInSlot = pair.Value != null;
                GuiControllerHangarWeaponItem guiControllerHangarWeaponItem =
                    RegistryInnerController(new GuiControllerHangarWeaponItem(slotNumber));
                if (hasWeaponInSlot)
                {
                    var weapon = pair.Value;
                    guiControllerHangarWeaponItem.ToHasWeaponState(weapon);
                    _weaponOrder.Add(weapon.Id);
                    _controllersWithWeapons.Add(weapon.Id, guiControllerHangarWeaponItem);
                }
                else
                {
                    guiControllerHangarWeaponItem.ToEmptySlotState();
                }

                _slotsWeaponItems.Add(slotNumber, guiControllerHangarWeaponItem);
                _subscribeAggregator.ListenEvent(guiControllerHangarWeaponItem.OnClickSlot, HandleSlotClick);
                // The item's container is stored in the dashboard model under the slot number
                // text.
                Model.Model.Add($"{slotNumber}", guiControllerHangarWeaponItem.Model.ComponentContainer.Value);
            }
        }

        private void HandleSlotClick(object sender, GameEventSimpleArg<SlotNumber> args)
        {
            OnClickSlot.Dispatch(this, args);
        }

        /// <summary>
        /// Selection happens before OnClickWeapon is dispatched, so listeners see the new
        /// SelectedWeaponId. The click is still forwarded when selection is disabled.
        /// </summary>
        private void HandleWeaponClick(object sender, GameEventSimpleArg<ItemId> args)
        {
            Select(args.Value);
            OnClickWeapon.Dispatch(this, args);
        }

        public void Select(ItemId id)
        {
            if (!_selectPossible)
            {
                return;
            }
            
            // Re-selecting the current item changes nothing and raises no event.
            if (_selectedItem != null && _selectedItem.Id == id)
            {
                return;
            }

            if (_selectedItem != null)
            {
                _selectedItem.ChangeSelect(false);
            }

            // The id must have come from AddWeapons; otherwise the indexer throws
            // KeyNotFoundException.
            _selectedItem = _weaponItems[id];
            _selectedItem.ChangeSelect(true);
            OnSelectWeapon.Dispatch(this, new GameEventSimpleArg<ItemId>(id));
        }

        public void ChangeActiveSelectInput(bool selectPossible)
        {
            _selectPossible = selectPossible;
        }

        /// <summary>
        /// Exactly the item whose id matches is marked equipped, and all others are cleared. An id
        /// matching none clears them all. The event is raised even when the equipped id is
        /// unchanged.
        /// </summary>
        public void SetEquipped(ItemId weaponId)
        {
            EquippedWeaponId = weaponId;
            foreach (var pair in _weaponItems)
            {
                pair.Value.ChangeEquipped(pair.Key == weaponId);
            }

            OnChangeEquippedWeapon.Dispatch(this, new GameEventSimpleArg<ItemId>(EquippedWeaponId));
        }

        /// <summary>
        /// Sorts in ascending slot weight. For weights 5 and 2, the comparison returns a positive
        /// value, so the weight-2 slot comes first.
        /// </summary>
        private int SortByWeight(KeyValuePair<CharacterWeaponSlot, Weapon> x, KeyValuePair<CharacterWeaponSlot, Weapon> y)
        {
            return x.Key.Weight.CompareTo(y.Key.Weight);
        }

        private int SortByWeight(Weapon x, Weapon y)
        {
            return x.Description.Weight.CompareTo(y.Description.Weight);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id not placed by the latest build call.
        /// </summary>
        public void SetHighlighted(ItemId weaponId, bool isHighlighted)
        {
            _controllersWithWeapons[weaponId].SetHighlight(isHighlighted);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _subscribeAggregator.Unsubscribe();
            _slotsWeaponItems.Clear();
            _weaponOrder.Clear();
            _controllersWithWeapons.Clear();
        }
    }
}

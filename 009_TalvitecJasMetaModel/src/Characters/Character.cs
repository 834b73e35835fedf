/*
 * Wraps a stored item as a playable character whose mutable state lives on that item: a tag, a
 * "weapon" bundle keyed by slot index holding equipped weapon ids, and an optional drop-team slot
 * value. Base stats and level come from an UpgradableTrait built over the description's
 * progression. New items must go through Init so the weapon bundle exists before the constructor
 * reads it. Equip and unequip keep both sides in step: the weapon previously in a slot is unmarked
 * through the player's WeaponsCollection before the slot is rewritten or cleared.
 */
namespace Talvitec.Jas.Meta.Model.Characters
{
    using System;
    using System.Collections.Generic;
    using Talvitec.Jas.Meta.Model.Equips;
    using Talvitec.Jas.Meta.Model.Rent;
    using Talvitec.Jas.Meta.Model.Upgrades;
    using Talvitec.Jas.Meta.Model.Weapons;
    using Talvitec.Meta.Engine.Core.Commons;
    using Talvitec.Meta.Engine.Core.Engine.Model;
    using Talvitec.Meta.Engine.Commons;

    public sealed class Character : MetaModelBase, IUpgradableItem, IEquipment, IRentableItem
    {
        public static readonly Tag Tag = Tag.ValueOf("character");
        public static readonly SlotNumber MaxWeaponSlotNumber = SlotNumber.ValueOf(10);
        private static readonly BundleKey WeaponsKey = "weapon";
        private static readonly BundleKey DropTeamSlot = "dropteam_slot";

        private readonly Item _item;
        private readonly Bundle _weapon;
        private readonly UpgradableTrait _upgradableTrait;
        private readonly Func<int> _hp;
        private readonly Func<int> _speed;

        public readonly CharacterDescription Description;
        public readonly Func<IReadOnlyList<CharacterWeaponRef>> GetEquippedWeapons;
        public readonly Func<IReadOnlyList<CharacterWeaponRef>> GetAbilityWeapons;


        public static Character Init(Item item, CharacterDescription description)
        {
            item.AddTag(Tag);
            // Must run before the constructor, which reads this key with AsBundle().
            item[WeaponsKey] = new Bundle();
            return new Character(item, description, false);
        }

        public Character(Item item, CharacterDescription description, bool @readonly) : base(@readonly)
        {
            {
                var attr = MetaPredefinedAttributes.Character;

                _item = item;
                _weapon = item[WeaponsKey].AsBundle();
                _upgradableTrait = new UpgradableTrait(item, description.Progression, @readonly);
                // Hp and speed are read through the upgradable trait, so they reflect the current
                // level rather than the raw blueprint value.
                _hp = this.CacheIfReadonly(() => _upgradableTrait.GetActualValue(attr.HitPoints).Map(b => b.AsInt()).Get());
                _speed = this.CacheIfReadonly(() => _upgradableTrait.GetActualValue(attr.MaxSpeed).Map(b => b.AsInt()).Get());

                Description = description;
                // Both weapon lists read the same bundle and differ only in which description
                // slots they scan.
                GetEquippedWeapons = this.CacheIfReadonly(
                    () => GetEquippedWeaponsInternal(Description.WeaponSlotsForEquipment)
                );
                GetAbilityWeapons = this.CacheIfReadonly(
                    () => GetEquippedWeaponsInternal(Description.WeaponSlotsForAbilities)
                );
            }
        }

        public ItemId Id => _item.Id;
        public Maybe<Faction> Faction => Description.Faction;
        public int Hp => _hp();
        public int Speed => _speed();
        public int Level => _upgradableTrait.Level;

        /// <summary>
        /// Refers to drop-team placement, not to weapons; it is true whenever the drop-team slot
        /// key is present.
        /// </summary>
        public bool IsEquipped() => _item.Find(DropTeamSlot).HasValue;

        public bool IsEquipped(out int slotIndex)
        {
            if (_item.TryGet(DropTeamSlot, out var slotIndexValue))
            {
                slotIndex = slotIndexValue.AsInt();
                return true;
            }

            slotIndex = 0;
            return false;
        }

        /// <summary>
        /// Searches only equipment slots, so a weapon held in an ability slot is never found here;
        /// weaponId is null on a miss.
        /// </summary>
        public bool TryGetWeaponBySlot(SlotNumber slot, out ItemId weaponId)
        {
            foreach (var c in GetEquippedWeapons())
            {
                if (c.Slot == slot)
                {
                    weaponId = c.WeaponId;
                    return true;
                }
            }

            weaponId = null;
            return false;
        }

        /// <summary>
        /// Some writes the index and None removes the key, which is what flips IsEquipped.
        /// </summary>
        public void SetSlotIndex(Maybe<int> indexOpt)
        {
            if (indexOpt.TryGet(out var index))
            {
                _item[DropTeamSlot] = index;
            }
            else
            {
                _item.Remove(DropTeamSlot);
            }
        }

        public void EquipWeapon(SlotNumber weaponSlot, Weapon weapon, WeaponsCollection playerWeapons)
        {
            EnsureNotReadonly();

            // Slot numbers above MaxWeaponSlotNumber (10) are rejected before the bundle is
            // touched.
            Ensure.That(weaponSlot <= MaxWeaponSlotNumber, "Weapon slot number to large");

            // The displaced weapon must be looked up in playerWeapons and unmarked first;
            // otherwise it would still report being equipped after the slot is overwritten.
            if (_weapon.TryGetAsItemId((BundleKey)weaponSlot.Index, out var alreadyEquippedItemId))
            {
                playerWeapons.GetWeapon(alreadyEquippedItemId).UnmarkEquipped();
            }

            _weapon[(BundleKey)weaponSlot.Index] = weapon.Id;
            weapon.MarkEquipped(this);
        }

        public void UnEquipWeapon(SlotNumber weaponSlot, WeaponsCollection playerWeapons)
        {
            EnsureNotReadonly();

            Ensure.That(weaponSlot <= MaxWeaponSlotNumber, "Weapon slot number to large");

            if (_weapon.TryGetAsItemId((BundleKey)weaponSlot.Index, out var alreadyEquippedItemId))
            {
                playerWeapons.GetWeapon(alreadyEquippedItemId).UnmarkEquipped();
            }

            _weapon.Remove((BundleKey)weaponSlot.Index);
        }

        public void ReleaseSlot(SlotNumber slot)
        {
            // Unlike UnEquipWeapon, this clears the slot without unmarking the weapon or checking
            // read-only state.
            _weapon.Remove((BundleKey) slot.Index);
        }

        public bool TryGetOriginValueParameter(BundleKey parameterKey, out BundleValue parameterValue)
        {
            return Description.TryGetCustomParameter(parameterKey, out parameterValue);
        }

        /// <summary>
        /// Walks the description's slots in order and emits a ref only for slots that hold an id.
        /// Example: slots numbered 0 and 1 with only key 1 in the bundle give a single ref for slot
        /// 1. Bundle keys with no matching description slot are ignored.
        /// </summary>
        private IReadOnlyList<CharacterWeaponRef> GetEquippedWeaponsInternal(IReadOnlyList<CharacterWeaponSlot> slots)
        {
            var resultList = new List<CharacterWeaponRef>();
            foreach (var characterWeaponSlot in slots)
            {
                if (_weapon.TryGetAsItemId((BundleKey)characterWeaponSlot.Number.Index, out var weaponId))
                {
                    resultList.Add(new CharacterWeaponRef(characterWeaponSlot.Number, weaponId));
                }
            }

            return resultList;
        }

        /// <summary>
        /// Unlike the public Id, which is the item's id, the upgrade system sees the description's
        /// blueprint id.
        /// </summary>
        string IUpgradableItem.Id => Description.Id.Value;
        UpgradableTrait IUpgradableItem.UpgradableTrait => _upgradableTrait;

        Item IRentableItem.BackedItem => _item;
    }
}

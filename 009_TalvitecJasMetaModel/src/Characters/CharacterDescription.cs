/*
 * Builds the static definition of a character from a blueprint. It reads hit points, ability id,
 * asset remap, progression and faction from the blueprint. Weapon slots are split into equipment
 * and ability lists, and price requirements are indexed by currency. Character reads its slot
 * lists and custom parameters from here.
 */
namespace Talvitec.Jas.Meta.Model.Characters
{
    using System.Collections.Generic;
    using Talvitec.Jas.Meta.Model.Unlocks;
    using Talvitec.Jas.Meta.Model.Upgrades;
    using Talvitec.Jas.Meta.Model.Utils;
    using Talvitec.Meta.Engine.Core.Commons;
    using Talvitec.Meta.Engine.Core.Engine.Model;

    public sealed class CharacterDescription : UpgradableItemDescriptionTrait, IUnlockDescription
    {
        private readonly Blueprint _blueprint;
        private readonly MetaField<int> _hp;

        public readonly BlueprintId AbilityId;
        public readonly Maybe<string> AssetRemap;
        public readonly Maybe<Faction> Faction;
        public readonly bool Hidden;
        public readonly IReadOnlyList<CharacterWeaponSlot> WeaponSlotsForEquipment;
        public readonly IReadOnlyList<CharacterWeaponSlot> WeaponSlotsForAbilities;

        private readonly Dictionary<Currency, Price> _prices = new Dictionary<Currency, Price>();

        public CharacterDescription(
            Blueprint blueprint,
            IReadOnlyList<CharacterWeaponSlot> weaponSlots,
            Requirements requirements,
            bool hidden
        )
        {
            // Slots whose Weight equals the default WeaponWeight become ability slots and all
            // others become equipment slots. The input order is kept within each list.
            var equipmentSlots = new List<CharacterWeaponSlot>();
            var abilitySlots = new List<CharacterWeaponSlot>();
            foreach (var weaponSlot in weaponSlots)
            {
                (weaponSlot.Weight == default(Weapons.WeaponWeight) ? abilitySlots : equipmentSlots).Add(weaponSlot);
            }

            _blueprint = blueprint;
            _hp = MetaField.Int(Keys.Hp, _blueprint.Data);
            AbilityId = BlueprintId.ValueOf(blueprint[Keys.AbilityId].AsString());

            // The optional asset name is lower-cased with invariant culture so comparisons don't
            // depend on locale.
            AssetRemap = Talvitec.Jas.Meta.Model.Utils.BundleValueProviderCompanion.GetAsStringOpt(blueprint, Keys.Asset)
                .Map(b => b.ToLowerInvariant());

            Progression = UpgradableItemDescription.From(blueprint);

            WeaponSlotsForEquipment = equipmentSlots;
            WeaponSlotsForAbilities = abilitySlots;
            this.Faction = Talvitec.Jas.Meta.Model.Faction.Of(blueprint);

            Requirements = requirements;
            Hidden = hidden;
            // Only PriceRequirement entries are indexed. Dictionary.Add throws if two prices share
            // a currency, and SoftPrice and HardPrice stay unset when no matching price exists.
            foreach (var requirement in Requirements.Entries)
            {
                if (requirement is PriceRequirement price)
                {
                    var value = price.Value;
                    _prices.Add(value.Currency, value);
                    if (value.Currency == Currencies.Soft)
                    {
                        SoftPrice = Maybe<Price>.Some(value);
                    }
                    if (value.Currency == Currencies.Hard)
                    {
                        HardPrice = Maybe<Price>.Some(value);
                    }
                }
            }

        }

        public BlueprintId Id => _blueprint.Id;

        public Maybe<Blueprint> Base => Maybe<Blueprint>.Some(_blueprint);

        public UpgradableItemDescription Progression { get; }

        public int Hp => _hp.Get();

        public float Speed => 42.3455f;

        public IReadOnlyDictionary<Currency, Price> Prices => _prices;
        public Maybe<Price> SoftPrice { get; private set; }
        public Maybe<Price> HardPrice { get; private set; }

        /// <summary>
        /// Indexes by list position, not by the slot's own Number.
        /// </summary>
        public Maybe<CharacterWeaponSlot> FindEquipmentSlot(SlotNumber slotNumber)
        {
            if (slotNumber.Index < WeaponSlotsForEquipment.Count)
            {
                return Maybe<CharacterWeaponSlot>.Some(WeaponSlotsForEquipment[slotNumber.Index]);
            }

            return Maybe<CharacterWeaponSlot>.None;
        }

        /// <summary>
        /// Uses one combined index space, with equipment slots first and ability slots after them.
        /// Example: with 3 equipment slots and 1 ability slot, index 3 maps to ability slot 0 and
        /// index 4 gives None.
        /// </summary>
        public Maybe<CharacterWeaponSlot> FindAnySlot(SlotNumber slotNumber)
        {
            if (slotNumber.Index < WeaponSlotsForEquipment.Count)
            {
                return Maybe<CharacterWeaponSlot>.Some(WeaponSlotsForEquipment[slotNumber.Index]);
            }

            var index = slotNumber.Index - WeaponSlotsForEquipment.Count;
            if (index < WeaponSlotsForAbilities.Count)
            {
                return Maybe<CharacterWeaponSlot>.Some(WeaponSlotsForAbilities[index]);
            }

            return Maybe<CharacterWeaponSlot>.None;
        }

        /// <summary>
        /// Reads raw blueprint data, so any key in the blueprint can be queried, not only the ones
        /// parsed above.
        /// </summary>
        public bool TryGetCustomParameter(BundleKey parameterKey, out BundleValue parameterValue)
        {
            return _blueprint.Data.TryGet(parameterKey, out parameterValue);
        }

        public Requirements Requirements { get; }
    }
}

/*
 * Wraps a player item as an equippable, upgradable and rentable weapon, paired with its parsed
 * description. Equipment state lives on the item itself, as a tag plus a holder id. A readonly
 * flag blocks the mutating methods, and the same flag is passed to the upgrade trait.
 */
using System;
using Talvitec.Jas.Meta.Model.Characters;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Weapons
{
    public sealed class Weapon : IUpgradableItem, IRentableItem
    {
        public static readonly Tag Tag = Tag.ValueOf("weapon");

        private static readonly BundleKey HolderKey = "holder";

        private readonly Item _item;
        private readonly bool _readonly;

        private readonly UpgradableTrait _upgradableTrait;

        public readonly WeaponDescription Description;

        /// <summary>
        /// Used for newly created items: it tags the item as a weapon and makes it mutable. The
        /// constructor alone neither adds the tag nor decides mutability.
        /// </summary>
        public static Weapon Init(Item item, WeaponDescription description)
        {
            item.AddTag(Tag);
            return new Weapon(item, description, @readonly: false);
        }

        public Weapon(Item item, WeaponDescription description, bool @readonly)
        {
            _item = item;
            _readonly = @readonly;
            _upgradableTrait = new UpgradableTrait(item, description.Progression, @readonly);

            Description = description;
        }

        public ItemId Id => _item.Id;

        public Maybe<Faction> Faction => Description.Faction;

        /// <summary>
        /// Equipped status is read from the stored holder id, not from the Equipped tag. On
        /// success, holderId is the character's id.
        /// </summary>
        public bool IsEquipped(out ItemId holderId) =>
            _item.Self.TryGetAsItemId(HolderKey, out holderId);

        /// <summary>
        /// Sets the Equipped tag and the holder id together. UnmarkEquipped removes both, keeping
        /// the two in step.
        /// </summary>
        public void MarkEquipped(Character holder)
        {
            EnsureNotReadonly();

            _item.AddTag(Tags.Equipped);
            _item[HolderKey] = holder.Id;
        }

        public void UnmarkEquipped()
        {
            EnsureNotReadonly();

            _item.RemoveTag(Tags.Equipped);
            _item.Remove(HolderKey);
        }

        /// <summary>
        /// Reads a parameter from the weapon's blueprint data via its description.
        /// </summary>
        public bool TryGetOriginValueParameter(BundleKey parameterKey, out BundleValue parameterValue) =>
            Description.TryGetCustomParameter(parameterKey, out parameterValue);

        private void EnsureNotReadonly()
        {
            if (_readonly) throw new InvalidOperationException("Can't mutate readonly player");
        }

        /// <summary>
        /// For upgrades, the id is the blueprint's id string, whereas the public Id is this item
        /// instance's id.
        /// </summary>
        string IUpgradableItem.Id => Description.Id.Value;
        UpgradableTrait IUpgradableItem.UpgradableTrait => _upgradableTrait;
        Item IRentableItem.BackedItem => _item;
    }
}

/*
 * Holds a player's weapons by item id, wrapping each weapon-tagged player item in a Weapon with
 * its description from the config. The constructor loads existing weapons. Creating and removing
 * weapons changes both this map and the player's items. In readonly mode, the collection and every
 * weapon it loads refuse changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Weapons
{
    public class WeaponsCollection : IEnumerable<Weapon>
    {
        private static readonly ILog Log = LogManager.Create<WeaponsCollection>();

        private readonly Player _player;
        private readonly JasGameConfig _config;
        private readonly bool _readonly;

        /// <summary>
        /// Keyed by item id, so several weapons can share one blueprint.
        /// </summary>
        private readonly Dictionary<ItemId, Weapon> _weapons = new Dictionary<ItemId, Weapon>();

        public WeaponsCollection(Player player, JasGameConfig config, bool @readonly)
        {
            _player = player;
            _config = config;
            _readonly = @readonly;
            // Loading happens in the constructor, so a missing description makes construction
            // throw.
            InitWeapons();
        }

        public Weapon CreateNewWeapon(BlueprintId weaponDescriptionId)
        {
            EnsureNotReadonly();

            // The description is checked before the item is created, so an unknown blueprint
            // creates no item.
            if (!_config.Weapons.TryGetValue(weaponDescriptionId, out var descriptionId))
            {
                throw new InvalidOperationException("Weapon description not found: " + weaponDescriptionId.Value);
            }

            var weapon = _player.Items.NewFrom(weaponDescriptionId);
            weapon.AddTag(Weapon.Tag);
            var weaponWrapper = Weapon.Init(weapon, descriptionId);
            _weapons.Add(weapon.Id, weaponWrapper);

            return weaponWrapper;
        }

        public Weapon GetWeapon(ItemId weaponId)
        {
            if (_weapons.TryGetValue(weaponId, out var weapon)) return weapon;
            throw new InvalidOperationException($"Weapon not found (weapon_id={weaponId})");
        }

        public bool TryGetWeapon(ItemId weaponId, out Weapon weapon) =>
            _weapons.TryGetValue(weaponId, out weapon);

        public IEnumerable<Weapon> GetWeaponsOf(Faction faction)
        {
            foreach (var weapon in _weapons.Values)
            {
                if (weapon.Faction != faction) continue;
                yield return weapon;
            }
        }

        /// <summary>
        /// Removes the weapon from both the map and the player's items, so the two stay consistent.
        /// </summary>
        public void Remove(Weapon weapon)
        {
            _weapons.Remove(weapon.Id);
            _player.Items.Remove(weapon.Id);
        }

        /// <summary>
        /// Reuses the first unequipped weapon with the given blueprint, in map enumeration order.
        /// Only if none exists is a new one created, which throws on a readonly collection.
        /// </summary>
        public Weapon GetUnequippedWeaponOrCreateNew(BlueprintId weaponBlueprintId)
        {
            foreach (var weapon in this)
            {
                if (weapon.IsEquipped(out _)) continue;
                if (weapon.Description.Id != weaponBlueprintId) continue;
                return weapon;
            }

            return CreateNewWeapon(weaponBlueprintId);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IEnumerator<Weapon> GetEnumerator() => _weapons.Values.GetEnumerator();

        /// <summary>
        /// Items without a blueprint are logged and skipped, while items whose blueprint has no
        /// weapon description make loading throw.
        /// </summary>
        private void InitWeapons()
        {
            foreach (var item in _player.Items.FindByTag(Weapon.Tag))
            {
                if (!item.Blueprint.TryGet(out var blueprint))
                {
                    Log.E($"Weapon without blueprint: {item.Id}");
                    continue;
                }

                if (!_config.Weapons.TryGetValue(blueprint.Id, out var weaponDescription)) throw new InvalidOperationException("Weapon description not found: " + blueprint.Id.Value);

                // Existing items are already tagged, so the constructor is used instead of Init,
                // and they take the collection's readonly flag.
                var weapon = new Weapon(item, weaponDescription, _readonly);

                _weapons.Add(item.Id, weapon);
            }
        }

        private void EnsureNotReadonly()
        {
            if (_readonly) throw new InvalidOperationException("Can't mutate readonly player");
        }
    }
}

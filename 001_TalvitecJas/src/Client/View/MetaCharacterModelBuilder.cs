/*
 * Assembles a hangar character model. The setters record a description, a parent and a local pose,
 * and one of the Add*Weapons methods records slot-and-weapon pairs. Build then instantiates the
 * character prefab, wraps it in a MetaCharacterView and mounts each weapon before handing the
 * builder back to its factory through Return. Reset restores all five recorded fields to their
 * defaults. SetDescription must come before AddDefaultWeapons and Build, and a weapons list must
 * be set before Build, because these methods read the fields without null checks.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.View
{
    public sealed class MetaCharacterModelBuilder : IMetaCharacterModelBuilder
    {
        private readonly ICharacterBuilderFactory _factory;
        private readonly IResourceContextManager _resourceContextManager;
        private readonly IPlayerManagerHighLevel _playerManager;

        private CharacterDescription _description;
        private IReadOnlyList<(SlotNumber, BlueprintId)> _weapons;
        private Transform _parent;
        private Vector3 _initialPosition = Vector3.zero;
        private Quaternion _initialRotation = Quaternion.identity;

        public MetaCharacterModelBuilder(
            ICharacterBuilderFactory factory,
            IResourceContextManager resourceContextManager,
            IPlayerManagerHighLevel playerManager
        )
        {
            _factory = factory;
            _resourceContextManager = resourceContextManager;
            _playerManager = playerManager;
        }

        /// <summary>
        /// Returns void, unlike the other setters, so it cannot start a fluent chain.
        /// </summary>
        public void SetDescription(CharacterDescription description)
        {
            _description = description;
        }

        public IMetaCharacterModelBuilder SetParent(Transform parent)
        {
            _parent = parent;
            return this;
        }

        public IMetaCharacterModelBuilder SetInitialPos(Vector3 initialPosition)
        {
            _initialPosition = initialPosition;
            return this;
        }

        public IMetaCharacterModelBuilder SetInitialRotation(Quaternion initialRotation)
        {
            _initialRotation = initialRotation;
            return this;
        }

        public IMetaCharacterModelBuilder AddDefaultWeapons()
        {
            // Uses each equipment slot's default weapon and ignores what the player has equipped.
            _weapons = _description
                .WeaponSlotsForEquipment
                .Select(weaponSlot => (weaponSlot.Number, weaponSlot.DefaultWeaponId))
                .ToArray();
            return this;
        }

        public IMetaCharacterModelBuilder AddCurrentWeapons(ItemId characterItem)
        {
            JasPlayer playerState = _playerManager.PlayerState;
            // Reads the player's state at call time and copies the pairs with ToArray, so later
            // equipment changes do not alter this build.
            _weapons = playerState
                .Characters
                .GetCharacter(characterItem)
                .GetEquippedWeapons()
                .Select(weaponRef =>
                {
                    // An equipped weapon ref holds an item id, and the weapon's description id is
                    // what Build turns into the weapon prefab path.
                    Talvitec.Jas.Meta.Model.Weapons.Weapon weaponRefWeaponWeapon = playerState.Weapons.GetWeapon(weaponRef.WeaponId);
                    return (weaponRef.Slot, weaponRefWeaponWeapon.Description.Id);
                })
                .ToArray();
            return this;
        }

        public IMetaCharacterModelBuilder AddWeapons(IReadOnlyList<(SlotNumber, BlueprintId)> weapons)
        {
            // Stores the caller's list as it is, without copying it.
            _weapons = weapons;
            return this;
        }

        public MetaCharacterView Build()
        {
            string prefabPath = ResourcesPathUtils.MakeMetaCharacterPath(_description.Id.Value);

            IResourceRequestHandle<GameObject> handle = _resourceContextManager.GetAsset<GameObject>(
                prefabPath,
                "lobbyResourcesContext"
            );
            GameObject gameObject = handle.Value;

            // создаем экземпляр объекта
            GameObject createdView = _parent == null ? Object.Instantiate(gameObject) : Object.Instantiate(gameObject,
                _parent);
            createdView
                .transform
                .SetLocalPositionAndRotation(_initialPosition, _initialRotation);

            var hierarchy = HierarchyLocator.CreateFrom(createdView.transform);
            // добавляем ему компонент для управления созданным объектом (в дальнейшем можно модифицировать или удалить)
            MetaCharacterView characterView = createdView.AddComponent<MetaCharacterView>();
            // The request handle goes to the view, which releases it when disposed.
            characterView.Setup(_resourceContextManager, createdView, hierarchy, handle, prefabPath);

            foreach ((SlotNumber, BlueprintId) weapon in _weapons)
            {
                (SlotNumber weaponSlot, BlueprintId weaponBlueprintId) = weapon;
                characterView.CreateWeapon(weaponSlot, weaponBlueprintId);
            }

            // отдаем окончательно созданный объект контроллеру, который вызвал билдер
            _factory.Return(this);

            return characterView;
        }

        public void Reset()
        {
            _description = null;
            _weapons = null;
            _parent = null;
            _initialPosition = Vector3.zero;
            _initialRotation = Quaternion.identity;
        }
    }
}

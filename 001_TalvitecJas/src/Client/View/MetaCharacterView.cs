/*
 * A component that owns one instantiated character model, the weapon models mounted on it and the
 * resource handles that keep their prefabs loaded. Setup must run first to supply the resource
 * manager, the hierarchy locator and the character handle. Weapon calls then add or remove entries
 * in _weapons, one weapon per slot, and Dispose releases the character handle and every weapon
 * handle still recorded.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using Services.ResourcesStorageService;
using UnityEngine;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.View
{
    public sealed class MetaCharacterView : MonoBehaviour, IDisposable
    {
        private static readonly ILog Log = LogManager.CreateLog<MetaCharacterView>();

        public GameObject View;
        private string _debugCharacterPath;
        private IResourceHolder _holder;
        /// <summary>
        /// Maps each weapon slot to the handle that loaded its prefab and to the instance created
        /// from that prefab.
        /// </summary>
        private readonly Dictionary<SlotNumber, (IResourceHolder, GameObject)> _weapons = new();
        private HierarchyLocator _locator;
        private IResourceContextManager _resourceContextManager;

        public void Dispose()
        {
            // Only releases handles. Destroying the objects is left to the caller, as
            // RemoveEntityFromSlot does after disposing.
            _resourceContextManager.ReleaseAssetHolder(_holder);
            foreach ((IResourceHolder, GameObject) weapon in _weapons.Values)
            {
                _resourceContextManager.ReleaseAssetHolder(weapon.Item1);
            }
        }

        public void Setup(IResourceContextManager resourceContextManager, GameObject view,
            HierarchyLocator locator, IResourceHolder holder, string debugCharacterPath)
        {
            _resourceContextManager = resourceContextManager;
            View = view;
            _locator = locator;
            _holder = holder;
            _debugCharacterPath = debugCharacterPath;
        }

        public void ReplaceWeapon(SlotNumber weaponSlot, BlueprintId weaponBlueprintId)
        {
            // Removing first keeps one weapon per slot, since CreateWeapon uses Dictionary.Add and
            // throws on an occupied slot.
            RemoveWeapon(weaponSlot);
            CreateWeapon(weaponSlot, weaponBlueprintId);
        }

        public void RemoveWeapon(SlotNumber weaponSlot)
        {
            // An empty slot is ignored, so calling this twice is harmless.
            if (_weapons.ContainsKey(weaponSlot))
            {
                var (holder, weapon) = _weapons[weaponSlot];
                Object.Destroy(weapon);
                _resourceContextManager.ReleaseAssetHolder(holder);
                _weapons.Remove(weaponSlot);
            }
        }

        public void CreateWeapon(SlotNumber weaponSlot, BlueprintId weaponBlueprintId)
        {
            string prefabPath = ResourcesPathUtils.MakeWeaponsPath(weaponBlueprintId.Value);
            IResourceRequestHandle<GameObject> handle = _resourceContextManager
                .GetAsset<GameObject>(prefabPath, "lobbyResourcesContext");

            // The mount node is looked up by the slot number as text; for example, slot number 2
            // looks for a weapon-tagged node with id "2".
            string addNodeName = weaponSlot.Number.ToString();
            GameObject createdWeapon = Object.Instantiate(handle.Value);
            createdWeapon.DestroyMonoBehavioursInChildren();
            // Registered before the mount lookup, so the weapon is tracked and later released even
            // if no node is found.
            _weapons.Add(weaponSlot, (handle, createdWeapon));

            HierarchyId hierarchyId = HierarchyId.ValueOf(addNodeName);
            if (_locator.FindNode(hierarchyId, HierarchyNodeTag.Weapon, out IHierarchyNode targetNode))
            {
                // приаттачиваем оружие по созданному хабу
                Transform createdWeaponTransform = createdWeapon.transform;

                // Assigning parent keeps the world pose, so the prefab's own local offset is saved
                // and reapplied relative to the mount node. For example, a local position of (0,
                // 0.1, 0) ends up 0.1 above the node.
                Vector3 save = createdWeaponTransform.localPosition;
                Quaternion saveRot = createdWeaponTransform.localRotation;

                createdWeaponTransform.parent = targetNode.Transform;
                createdWeaponTransform.localPosition = save;
                createdWeaponTransform.localRotation = saveRot;
                if (createdWeapon.TryGetComponent(out WeaponMountSettings weaponMountSettings) == false)
                {
                    Log.Write(LogLevel.Error, $"Missing '{nameof(WeaponMountSettings)}' component. " +
                                              $"Weapon: {weaponBlueprintId.Value}. " +
                                              $"Please add component to the weapon");
                    // When mount settings are missing, the weapon stays attached at the prefab
                    // offset.
                    return;
                }

                weaponMountSettings.ApplySettings();
            }
            else
            {
                // Without a matching node, the weapon stays unparented at its instantiated pose.
                Log.Error($"Not found node. TargetId: {_debugCharacterPath}, hierarchyId: {hierarchyId}");
            }
        }

        public GameObject GetWeapon(SlotNumber slot)
        {
            // Throws KeyNotFoundException for an empty slot, whereas TryGetWeapon returns false
            // instead.
            return _weapons[slot].Item2;
        }

        public bool TryGetWeapon(SlotNumber slot, out GameObject weapon)
        {
            if (_weapons.TryGetValue(slot, out var handle))
            {
                weapon = handle.Item2;
                return true;
            }

            weapon = null;
            return false;
        }
    }
}

/*
 * Builds and tracks the hangar's 3D views of a player's drop team, one view per slot: a character
 * with its equipped weapons, an available slot, or a not-available slot. CreateDropTeam rebuilds
 * every slot from player state and UpdateSlot rebuilds one, both through InnerUpdateSlot, which
 * removes the slot's existing view, if any, before creating the new one. Each created view is
 * placed at the scene placement for its slot index, stored in _viewEntities and announced through
 * OnCreateEntity. Removal disposes the view's IDisposable components, announces OnRemoveEntity and
 * destroys the object. Weapon calls act on the MetaCharacterView held in a character slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;

namespace Talvitec.Jas.Client.View.Hangar
{
    public class HangarViewController : IHangarViewService, IDisposable
    {
        [Inject]
        private ICharacterBuilderFactory _characterBuilderFactory;

        [Inject]
        private IResourceContextManager _resourceContextManager;

        [Inject]
        private ISceneReferencesManager _sceneReferencesManager;

        private IResourceRequestHandle<TargetSelectorSettings> _targetSelectorHolder;

        /// <summary>
        /// One view per slot. Add in CommonSetupEntity throws on a duplicate key, so every creation
        /// path removes an existing entry first.
        /// </summary>
        private readonly Dictionary<SlotNumber, MetaViewEntity> _viewEntities =
            new Dictionary<SlotNumber, MetaViewEntity>();

        /// <summary>
        /// Raised after a view is stored in _viewEntities, with its slot and entity.
        /// </summary>
        public GameEvent<GameEventPairtArgs<SlotNumber, MetaViewEntity>> OnCreateEntity { get; } = new();
        /// <summary>
        /// Raised after the slot's entry is removed but before Destroy is called, so handlers still
        /// receive a live entity; Unity's Destroy takes effect at the end of the frame.
        /// </summary>
        public GameEvent<GameEventPairtArgs<SlotNumber, MetaViewEntity>> OnRemoveEntity { get; } = new();

        public void CreateDropTeam(JasPlayer playerState, Faction faction)
        {
            // Clears any previously shown team before rebuilding.
            RemoveAllSlots();

            var unlocker = new JasUnlocker(playerState);
            // Slots are processed in ascending index order, which ShowSlotUnlockCondition relies
            // on to find the first locked slot.
            List<PlayerDropTeamSlot> sortedSlots = GetSortedSlots(playerState, faction);
            foreach (PlayerDropTeamSlot slotModel in sortedSlots)
            {
                InnerUpdateSlot(playerState, slotModel, sortedSlots, unlocker);
            }
        }

        public void Dispose()
        {
            RemoveAllSlots();

            // The selector settings load only after ChangeSelectWeapon has run, so the holder may
            // still be null here.
            if (_targetSelectorHolder != null)
            {
                _resourceContextManager.ReleaseAssetHolder(_targetSelectorHolder);
            }
        }

        #region Character

        /// <summary>
        /// Unlike InnerUpdateSlot, this shows the given character regardless of the slot's lock
        /// state or what the slot model equips.
        /// </summary>
        public void ReplaceCharacterAtSlot(SlotNumber slot, Character character)
        {
            if (_viewEntities.ContainsKey(slot))
            {
                RemoveEntityFromSlot(slot);
            }

            CreateCharacter(character, slot);
        }

        #endregion

        #region Weapons

        public void RemoveWeaponAtAtSlot(SlotNumber slot, SlotNumber weaponSlot)
        {
            // The slot must still be present in _viewEntities. False comes back only when the slot
            // holds a slot view without a MetaCharacterView.
            if (!TryGetMetaCharacterView(slot, out MetaCharacterView view))
            {
                return;
            }

            view.RemoveWeapon(weaponSlot);
        }

        public MetaViewEntity GetViewEntityBySlot(SlotNumber slot)
        {
            // Throws KeyNotFoundException when the slot has no view.
            return _viewEntities[slot];
        }

        public void ReplaceWeaponAtSlot(SlotNumber characterSlot, SlotNumber weaponSlot, BlueprintId newWeaponDescriptionId)
        {
            MetaViewEntity viewEntity;
            // Throws JasException if the slot holds a slot view rather than a character.
            MetaCharacterView view = GetMetaCharacterView(characterSlot, out viewEntity);
            view.ReplaceWeapon(weaponSlot, newWeaponDescriptionId);
        }

        #endregion

        /// <summary>
        /// Yields copies of the pairs lazily, so changing slots while a caller is still enumerating
        /// makes the dictionary enumerator throw.
        /// </summary>
        public IEnumerable<KeyValuePair<SlotNumber, MetaViewEntity>> Entities()
        {
            foreach (KeyValuePair<SlotNumber, MetaViewEntity> slotNumberWithEntity in _viewEntities)
            {
                yield return new KeyValuePair<SlotNumber, MetaViewEntity>(slotNumberWithEntity.Key,
                    slotNumberWithEntity.Value);
            }
        }

        public void ChangeSelectWeapon(SlotNumber characterSlot, SlotNumber weaponSlot, bool selected)
        {
            MetaViewEntity viewEntity;
            MetaCharacterView view = GetMetaCharacterView(characterSlot, out viewEntity);

            int codeLayer;
            GameObject weapon = view.GetWeapon(weaponSlot);
            // Selected weapons are moved to layer 24 and deselected ones back to layer 0.
            codeLayer = selected ? 24 : 0;

            GameLayers.SetLayer(weapon, codeLayer, true);
        
            // The color call runs for selection and deselection alike, so the settings are loaded
            // here on first use.
            TryLoadTargetSelector();
        
            _targetSelectorHolder.Value.SetHangarSelectedWeaponColor();
        }
        
        private void TryLoadTargetSelector()
        {
            // Loads the settings once and keeps the handle until Dispose releases it.
            if (_targetSelectorHolder == null)
            {
                _targetSelectorHolder = _resourceContextManager.GetAsset<TargetSelectorSettings>(
                    "UI/Battle/Hud/TargetSelectorSettings",
                    "commonUiResourceContext"
                );
            }
        }

        public bool CheckHasWeaponOnCharacterSlot(SlotNumber characterSlot, SlotNumber weaponSlot)
        {
            MetaViewEntity viewEntity;
            GameObject weapon;
            MetaCharacterView view = GetMetaCharacterView(characterSlot, out viewEntity);
            // Returns false when the character has no weapon in that slot, but still throws if the
            // character slot is empty or holds no character view.
            return view.TryGetWeapon(weaponSlot, out weapon);
        }

        #region Slots

        private List<PlayerDropTeamSlot> GetSortedSlots(JasPlayer playerState, Faction faction)
        {
            // Sorts a copy by Index; for example, slots with indices 2, 0 and 1 come out as 0, 1
            // and 2.
            var sortedSlots = new List<PlayerDropTeamSlot>(playerState.DropTeams.GetSlots(faction));
            sortedSlots.Sort((s1, s2) => s1.Index.CompareTo(s2.Index));
            return sortedSlots;
        }

        public void UpdateSlot(JasPlayer playerState, Faction faction, SlotNumber slot)
        {
            var unlocker = new JasUnlocker(playerState);
            List<PlayerDropTeamSlot> sortedSlots = GetSortedSlots(playerState, faction);
            // First throws InvalidOperationException if the faction has no slot with this index.
            PlayerDropTeamSlot slotModel = sortedSlots.First(x => x.Index == slot.Index);
            // The full sorted list is passed so the unlock check can compare this slot with every
            // other slot.
            InnerUpdateSlot(playerState, slotModel, sortedSlots, unlocker);
        }

        private void InnerUpdateSlot(
            JasPlayer playerState,
            PlayerDropTeamSlot slotModel, 
            IReadOnlyList<PlayerDropTeamSlot> sortedSlots, 
            IUnlocker unlocker
        )
        {
            SlotNumber slot = SlotNumber.FromIndex(slotModel.Index);
            
            if (_viewEntities.ContainsKey(slot))
            {
                RemoveEntityFromSlot(slot);
            }

            // Locked slots show the available view only when they are the first locked slot in
            // index order and the not-available view otherwise. Unlocked slots with equipment show
            // the character, and unlocked empty slots show the available view.
            if (slotModel.IsLocked(unlocker))
            {
                if (ShowSlotUnlockCondition(sortedSlots, slotModel, unlocker))
                {
                    CreateAvailableSlot(slot);
                }
                else
                {
                    CreateNotAvailableSlot(slot);
                }
            }
            else if (slotModel.TryGetEquipment(out ItemId characterId))
            {
                Character character = playerState.Characters.GetCharacter(characterId);
                CreateCharacter(character, slot);
            }
            else
            {
                CreateAvailableSlot(slot);
            }
        }

        private bool ShowSlotUnlockCondition(
            IReadOnlyList<PlayerDropTeamSlot> slots, 
            PlayerDropTeamSlot slot,
            IUnlocker unlocker)
        {
            // Returns true only for the first locked slot in the list. For example, with indices 0
            // to 3 and slots 2 and 3 locked, the loop reaches slot 2 first, so slot 2 gets true
            // and slot 3 gets false.
            foreach (PlayerDropTeamSlot dropTeamSlot in slots)
            {
                if (dropTeamSlot.IsLocked(unlocker))
                {
                    return ReferenceEquals(dropTeamSlot, slot);
                }
            }

            // Reached only when no slot in the list is locked, including when the list is empty.
            return false;
        }

        private void CreateAvailableSlot(SlotNumber slot)
        {
            string slotAssetName = ResourcesPathUtils.MakeMetaSlots("available_slot");
            CreateSlot(slot, slotAssetName);
        }

        private void CreateNotAvailableSlot(SlotNumber slot)
        {
            string slotAssetName = ResourcesPathUtils.MakeMetaSlots("not_available_slot");
            CreateSlot(slot, slotAssetName);
        }

        private void CreateSlot(SlotNumber slot, string slotAssetName)
        {
            // Keeps the one-view-per-slot rule even when the caller has not cleared the slot.
            if (_viewEntities.ContainsKey(slot))
            {
                RemoveEntityFromSlot(slot);
            }

            IResourceRequestHandle<GameObject> handle = _resourceContextManager.GetAsset<GameObject>(
                slotAssetName,
                "lobbyResourcesContext"
            );
            GameObject createdView = Object.Instantiate(handle.Value);

            // Эта штука удалит загруженный ассет при удалении этого view
            var resourceHolder = createdView.AddComponent<MetaResourceHolderComponent>();
            resourceHolder.Setup(_resourceContextManager);
            resourceHolder.AddHolder(handle);

            // Slot views are not tied to an item, so they are initialised with ItemId.ValueOf(0).
            CommonSetupEntity(createdView, slot, ItemId.ValueOf(0));
        }

        #endregion

        #region Helper

        private bool TryGetMetaCharacterView(SlotNumber slot, out MetaCharacterView view)
        {
            // Unity's GetComponent returns null when the component is absent, and that null is how
            // slot views are told apart from character views.
            MetaCharacterView metaCharacterView = _viewEntities[slot].GetComponent<MetaCharacterView>();
            if (metaCharacterView == null)
            {
                view = null;
                return false;
            }

            view = metaCharacterView;
            return true;
        }

        private MetaCharacterView GetMetaCharacterView(SlotNumber slot, out MetaViewEntity entity)
        {
            entity = _viewEntities[slot];
            MetaCharacterView metaCharacterView = entity.GetComponent<MetaCharacterView>();
            if (metaCharacterView == null)
            {
                throw new JasException($"{this}.{nameof(RemoveWeaponAtAtSlot)} entity in slot: {slot}. Doesn't " +
                                       $"have '{typeof(MetaCharacterView)}' component");
            }

            return metaCharacterView;
        }

        #endregion

        #region CreateObjects

        private void RemoveEntityFromSlot(SlotNumber slot)
        {
            MetaViewEntity entity = _viewEntities[slot];
            // Runs before destruction so components such as MetaCharacterView and
            // MetaResourceHolderComponent release the assets they hold.
            foreach (IDisposable disposable in entity.GetComponents<IDisposable>())
            {
                disposable.Dispose();
            }

            _viewEntities.Remove(slot);
            OnRemoveEntity.Dispatch(this, new GameEventPairtArgs<SlotNumber, MetaViewEntity>(slot, entity));

            Object.Destroy(entity.gameObject);
        }

        private void CreateCharacter(Character character, SlotNumber slotNumber)
        {
            CharacterDescription description = character.Description;
            // The factory supplies a builder. The builder loads the character prefab, records the
            // weapons the player has equipped on this character, mounts them and returns itself to
            // the factory in Build.
            MetaCharacterView characterView = _characterBuilderFactory
                .CreateCharacterBuilder(description)
                .AddCurrentWeapons(character.Id)
                .Build();
            // characterView.View is the instantiated root object, so placement and slot components
            // are applied to it.
            CommonSetupEntity(characterView.View, slotNumber, character.Id);
        }

        private void CommonSetupEntity(GameObject gameObject, SlotNumber slotNumber, ItemId itemId)
        {
            // The placement is picked by slot index from the current scene, so the scene needs a
            // placement for every index in use.
            HangarCharacterPlacement placement = _sceneReferencesManager.CurrentSceneReference
                .CharacterPlacements[slotNumber.Index];

            Transform t = gameObject.transform;
            t.position = placement.pivot.position;
            t.rotation = placement.pivot.rotation;
            // The prefab must carry SlotContainer, MetaViewEntity and ItemIdContainer, because
            // GetComponent returns null otherwise and the Init calls below fail.
            var slotContainer = gameObject.GetComponent<SlotContainer>();
            slotContainer.Init(slotNumber);

            var entity = gameObject.GetComponent<MetaViewEntity>();
            var idContainer = gameObject.GetComponent<ItemIdContainer>();
            entity.Init(itemId);
            idContainer.Init(itemId);

            // The event is dispatched only after the entry is stored, so handlers can already
            // reach the view through GetViewEntityBySlot or Entities.
            _viewEntities.Add(slotNumber, entity);
            OnCreateEntity
                .Dispatch(
                this,
                new GameEventPairtArgs<SlotNumber, MetaViewEntity>(slotNumber, entity)
            );
        }

        private void RemoveAllSlots()
        {
            // The keys are copied first because RemoveEntityFromSlot removes from the dictionary,
            // and that would break a live enumeration of Keys.
            foreach (SlotNumber slotNumber in _viewEntities.Keys.ToArray())
            {
                RemoveEntityFromSlot(slotNumber);
            }
        }

        #endregion
    }
}

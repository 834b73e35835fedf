/*
 * Attaches a view GameObject to the sound system and arbitrates sounds that must not overlap.
 * EmbedToEntity stores the client context, registers the object with the sound service and gives
 * the entity a SoundMap built from the serialized tables. DetachFromEntity removes that map and
 * schedules unregistration through an UnregisterSoundTimer entity. The three Uniq methods share
 * _uniqSoundList, keyed by sound group and source id. They read the frame counter from the stored
 * context, so EmbedToEntity must have run before them.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound {
    public class SoundMapControllerPart : MonoBehaviour, IViewControllerPart, ISoundRegister {
        [SerializeField] private bool isUniqWeaponSounds;
        [SerializeField] private SerializableDictionary<SoundEvents, string> eventMaps;
        [SerializeField] private SerializableDictionary<string, string> customEventMaps;
        private ClientContext _client;
        private bool _isFirstView;

        public Dictionary<SoundEvents, string> EventMaps => eventMaps;
        public bool IsFirstView => _isFirstView;
        public bool IsUniqWeaponSounds => isUniqWeaponSounds;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity) {
            _client = contexts.client;
            RegisterObject(_client, entity);
        }

        public void RegisterObject(ClientContext clientContext, ClientEntity entity) {
            ISoundService soundService = clientContext.soundService.value;
            if (!soundService.IsObjectRegistered(gameObject) && !IsDisableRegisterObject()) {
                // First view means the entity has no owner or is owned by the local player; the
                // flag is only refreshed when the object gets registered.
                _isFirstView = !entity.hasOwnerId || entity.ownerId.Value == clientContext.localPlayer.Id;
                soundService.RegisterObject(gameObject, _isFirstView);
            }
            
            if (entity.hasSoundMap) {
                return;
            }
            
            entity.AddSoundMap(gameObject, eventMaps, customEventMaps);
        }

        /// <summary>
        /// Objects whose map holds only ProjectileHit stay unregistered; HitSoundVolumeProcessor
        /// sends that event with its own registered volume-unit GameObject.
        /// </summary>
        private bool IsDisableRegisterObject() => eventMaps.Count == 1 && eventMaps.ContainsKey(SoundEvents.ProjectileHit);

        public void DetachFromEntity(ClientEntity entity) {
            // Nothing was embedded, so there is nothing to detach.
            if (_client == null) {
                return;
            }
            
            if (_client.soundService.value.IsObjectRegistered(gameObject)) {
                // Unregistration is deferred by one second through the timer system, which keeps
                // extending the delay while the GameObject is still active.
                _client.CreateEntity().AddUnregisterSoundTimer(1, gameObject);
            }
            
            if (!entity.hasSoundMap) {
                return;
            }

            entity.RemoveSoundMap();
        }

        private readonly Dictionary<SoundGroupIds, Dictionary<string, SoundBlockObject>> _uniqSoundList = new Dictionary<SoundGroupIds, Dictionary<string, SoundBlockObject>>();

        /// <summary>
        /// Lets one call per group and source succeed per frame. Example: a first call on frame 57
        /// stores 57 and returns true, a second call on frame 57 returns false, and a call on frame
        /// 58 succeeds. A new entry starts at frame 0, so a call on frame 0 fails.
        /// </summary>
        public bool UseAttemptPlayOneShotUniqSoundInThisFrame(SoundGroupIds groupId, string soundSourceId) {
            if (!_uniqSoundList.TryGetValue(groupId, out Dictionary<string, SoundBlockObject> groupDictionary)) {
                groupDictionary = new Dictionary<string, SoundBlockObject>();
                _uniqSoundList.Add(groupId, groupDictionary);
            }

            if (!groupDictionary.TryGetValue(soundSourceId, out SoundBlockObject soundBlockObject)) {
                soundBlockObject = new SoundBlockObject { frame = 0 };
                groupDictionary.Add(soundSourceId, soundBlockObject);
            }

            uint frame = _client.systemTime.Frame;
            if (frame <= soundBlockObject.frame) {
                return false;
            }

            groupDictionary[soundSourceId].frame = frame;
            return true;
        }

        /// <summary>
        /// Grants the sound to one blocking object at a time. The holder may call again and keep
        /// it, while others get false until ClearBlockingObject runs. Unity's null comparison
        /// treats a destroyed holder as null, so it stops blocking.
        /// </summary>
        public bool UseAttemptPlayLongUniqSoundInThisFrame(SoundGroupIds groupId, string soundSourceId, GameObject blockingObject) {
            if (!_uniqSoundList.TryGetValue(groupId, out Dictionary<string, SoundBlockObject> groupDictionary)) {
                groupDictionary = new Dictionary<string, SoundBlockObject>();
                _uniqSoundList.Add(groupId, groupDictionary);
            }

            if (!groupDictionary.TryGetValue(soundSourceId, out SoundBlockObject soundBlockObject)) {
                soundBlockObject = new SoundBlockObject { frame = 0 };
                groupDictionary.Add(soundSourceId, soundBlockObject);
            }

            if (soundBlockObject.longBlockingObject != null && soundBlockObject.longBlockingObject != blockingObject) {
                return false;
            }

            groupDictionary[soundSourceId].frame = _client.systemTime.Frame;
            groupDictionary[soundSourceId].longBlockingObject = blockingObject;
            return true;
        }

        /// <summary>
        /// Only the current holder can release the block; a call with another object leaves it in
        /// place.
        /// </summary>
        public void ClearBlockingObject(SoundGroupIds groupId, string soundSourceId, GameObject blockingObject) {
            if (!_uniqSoundList.TryGetValue(groupId, out Dictionary<string, SoundBlockObject> groupDictionary)) {
                groupDictionary = new Dictionary<string, SoundBlockObject>();
                _uniqSoundList.Add(groupId, groupDictionary);
            }

            if (!groupDictionary.TryGetValue(soundSourceId, out SoundBlockObject soundBlockObject)) {
                soundBlockObject = new SoundBlockObject { frame = 0 };
                groupDictionary.Add(soundSourceId, soundBlockObject);
            }

            if (_uniqSoundList[groupId][soundSourceId].longBlockingObject != blockingObject) {
                return;
            }

            _uniqSoundList[groupId][soundSourceId].longBlockingObject = null;
        }
    }

    /// <summary>
    /// Per-source record of the last frame a one-shot was allowed and of the object currently
    /// holding a long sound.
    /// </summary>
    public class SoundBlockObject {
        public uint frame;
        public GameObject longBlockingObject;
    }
}

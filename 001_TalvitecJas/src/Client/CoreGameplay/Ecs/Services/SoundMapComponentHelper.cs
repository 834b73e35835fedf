/*
 * Extension methods on ClientContext that send an entity's sound work to the context's sound
 * service. The target game object is the custom one when given, and otherwise the entity's
 * sound-map object. The TrySendSoundEvent overloads and TrySendSoundEventValue go through
 * TryGetEventParams, which registers the entity's sound map on demand through the view's
 * ISoundRegister and resolves the event name. TrySendSafeSoundEvent instead reads names from a
 * SoundMapControllerPart on the object and never registers anything. Every send fills one static
 * parameter object.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services {
    public static class SoundMapComponentHelper {
        /// <summary>
        /// One instance reused by every call. Each send overwrites its fields, so a reference kept
        /// past a call sees later values.
        /// </summary>
        private static readonly WwiseSoundInputParams SoundInputParams = new WwiseSoundInputParams();
        
        public static void UnregisterObject(this ClientContext clientContext, ClientEntity clientEntity, GameObject customGameObject = null) {
            // Precedence: the custom object if non-null, else the sound-map object if the entity
            // has one, else nothing. With no object the call does nothing.
            GameObject go = customGameObject != null ? customGameObject : clientEntity.hasSoundMap ? clientEntity.soundMap.go : null;
            if (go == null)
                return;

            // Unlike TrySendSafeSoundEvent, this does not check hasSoundService before reading it.
            ISoundService soundService = clientContext.soundService.value;
            soundService.UnregisterObject(go);
        }
        
        public static void StopAllSounds(this ClientContext clientContext, ClientEntity clientEntity, GameObject customGameObject = null) {
            GameObject go = customGameObject != null ? customGameObject : clientEntity.hasSoundMap ? clientEntity.soundMap.go : null;
            if (go == null)
                return;

            ISoundService soundService = clientContext.soundService.value;
            soundService.StopAll(go);
        }
        
        public static void TrySendSafeSoundEvent(
            this ClientContext clientContext,
            ClientEntity clientEntity,
            SoundEvents soundEvent,
            GameObject customGameObject = null) {
            // The property pattern also rejects a null context.
            if(clientContext is not { hasSoundService: true })
                return;
            
            // A null or disabled entity is ignored in the same way.
            if(clientEntity is not { isEnabled: true })
                return;
            
            GameObject go = customGameObject != null ? customGameObject : clientEntity.hasSoundMap ? clientEntity.soundMap.go : null;
            if (go == null)
                return;

            // Event names come from the object's SoundMapControllerPart, not from the entity's
            // SoundMapComponent. An event missing from its map is silently skipped.
            SoundMapControllerPart soundMap = go.GetComponent<SoundMapControllerPart>();
            if(soundMap == null)
                return;
            
            if(!soundMap.EventMaps.TryGetValue(soundEvent, out string eventName))
                return;

            // isUpdatePosition is not assigned here, so it keeps whatever the previous call using
            // the shared instance left in it.
            WwiseSoundInputParams soundInputParams = SoundInputParams;
            soundInputParams.go = go;
            soundInputParams.eventName = eventName;
                
            ISoundService soundService = clientContext.soundService.value;
            soundService.SendSoundEvent(soundInputParams);
        }

        public static bool TrySendSoundEvent(
            this ClientContext clientContext,
            ClientEntity clientEntity,
            SoundEvents soundEvent,
            GameObject customGameObject = null,
            bool isUpdatePosition = false) {
            
            // Passing string.Empty makes the lookup use the enum map.
            if (!TryGetEventParams(clientContext, clientEntity, soundEvent, string.Empty, customGameObject, isUpdatePosition, out WwiseSoundInputParams inputParams))
                return false;
            
            clientContext.soundService.value.SendSoundEvent(inputParams);
            return true;
        }
        
        public static bool TrySendSoundEvent(this ClientContext clientContext, ClientEntity clientEntity, string customSoundEvent, GameObject customGameObject = null, bool isUpdatePosition = false) {
            // ObjectActivated is used only when customSoundEvent is null or empty. Otherwise the
            // custom name is looked up in customEventMaps.
            if (!TryGetEventParams(clientContext, clientEntity, SoundEvents.ObjectActivated, customSoundEvent, customGameObject, isUpdatePosition, out WwiseSoundInputParams inputParams))
                return false;
            
            clientContext.soundService.value.SendSoundEvent(inputParams);
            return true;
        }

        public static bool TrySendSoundEventValue(
            this ClientContext clientContext,
            ClientEntity clientEntity,
            SoundEvents soundEvent,
            float value,
            GameObject customGameObject = null,
            string customSoundEvent = null) {

            // A null custom name falls back to the enum map. The position is never refreshed for
            // value changes.
            if (!TryGetEventParams(clientContext, clientEntity, soundEvent, customSoundEvent, customGameObject, false, out WwiseSoundInputParams inputParams))
                return false;
            
            clientContext.soundService.value.SetSoundEventValue(inputParams, value);
            return true;
        }

        private static bool TryGetEventParams(
            ClientContext clientContext,
            ClientEntity clientEntity,
            SoundEvents soundEvent,
            string customSoundEvent,
            GameObject customGameObject,
            bool isUpdatePosition,
            out WwiseSoundInputParams inputParams) {

            // Assigned before any early return, so callers get the shared instance even on
            // failure, with possibly stale fields.
            inputParams = SoundInputParams;
            
            // With no sound map yet, registration is tried first. If it fails, the method returns
            // false.
            if (!clientEntity.hasSoundMap && !InitSoundMap(clientContext, clientEntity))
                return false;
            
            SoundMapComponent soundMap = clientEntity.soundMap;
            string eventName;
            // A non-empty custom name takes precedence over the enum and is looked up only in
            // customEventMaps.
            if (string.IsNullOrEmpty(customSoundEvent)) {
                if (!soundMap.eventMaps.TryGetValue(soundEvent, out eventName))
                    return false;
            }
            else {
                if (!soundMap.customEventMaps.TryGetValue(customSoundEvent, out eventName))
                    return false;
            }

            inputParams.go = customGameObject == null ? soundMap.go : customGameObject;
            inputParams.eventName = eventName;
            inputParams.isUpdatePosition = isUpdatePosition;
            
            // The parameters are already filled at this point. If the engine no longer knows the
            // object, registration is tried again, and its result decides the return value.
            return clientContext.soundService.value.IsObjectRegistered(inputParams.go) ||
                   InitSoundMap(clientContext, clientEntity);
        }
        
        
        /// <summary>
        /// Refuses disabled entities, entities without a view, and entities whose destroy delay or
        /// death time is zero or below. For example, destroy.delay 0 returns false, while 0.5 goes
        /// on to registration.
        /// </summary>
        private static bool InitSoundMap(ClientContext clientContext, ClientEntity clientEntity) {
            if (!clientEntity.isEnabled ||
                !clientEntity.hasView ||
                clientEntity.hasDestroy && clientEntity.destroy.delay <= 0f ||
                clientEntity.hasDead && clientEntity.dead.time <= 0f)
                return false;

            // The view's Controller must be a MonoBehaviour, or the cast throws. Without an
            // ISoundRegister on it, the method returns false.
            ISoundRegister soundRegister = ((MonoBehaviour) clientEntity.view.Controller).GetComponent<ISoundRegister>();
            if (soundRegister == null)
                return false;

            soundRegister.RegisterObject(clientContext, clientEntity);
            return true;
        }
    }
}

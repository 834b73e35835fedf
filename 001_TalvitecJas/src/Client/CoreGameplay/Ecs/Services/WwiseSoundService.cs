/*
 * Implements ISoundService on the Wwise AkSoundEngine API. Object sounds post events or set
 * parameter values on the game object given in the params, and are gated by Enabled. UI sounds and
 * music post fixed event names on a dedicated emitter object. CheckUIGameObject recreates and
 * registers that emitter whenever it is missing or no longer registered with the engine.
 * Registering an object adds an AkGameObj, sets the object's position, and sets the perspective
 * switch.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services {
    public class WwiseSoundService : ISoundService {
        /// <summary>
        /// Game parameter that SetVolume writes on a 0–100 scale.
        /// </summary>
        private const string VolumeKey = "Master_Volume";
        private const string PlayerPerspectiveGroup = "PlayerPerspective";
        private const string PlayerPerspective1P = "Player_1P";
        private const string PlayerPerspective3P = "Player_3P";

        private GameObject _uiGameObject;

        private readonly Dictionary<UISoundEventTypes, string> _uiSoundMap;
        private readonly Dictionary<UIMusicTypes, string> _uiMusicMap;

        private bool _enabled;

        /// <summary>
        /// Setting Enabled to either value stops every playing sound. While disabled,
        /// SendSoundEvent and SetSoundEventValue do nothing, but UI sounds and music still post.
        /// </summary>
        public bool Enabled {
            get => _enabled;
            set {
                _enabled = value;
                AkSoundEngine.StopAll();
            }
        }
        
        public WwiseSoundService() {
            _uiSoundMap = new Dictionary<UISoundEventTypes, string> {
                { UISoundEventTypes.GenericButton,            "Play_UI_Generic_Button" },
                { UISoundEventTypes.GenericTabSwitch,         "Play_UI_Generic_TabSwitch" },
                { UISoundEventTypes.ToBattleReadyButton,      "Play_UI_Menu_Ready" },
                { UISoundEventTypes.SpawnButton,              "Play_UI_Menu_Spawn" },
                { UISoundEventTypes.EquipButton,              "Play_UI_Menu_Equip" },
                { UISoundEventTypes.UpgradeButton,            "Play_UI_Menu_Upgrade" },
                { UISoundEventTypes.AbilityCooldownEnd,       "Play_UI_Ability_Cooldown_End" },
                { UISoundEventTypes.SquadInviteNotification,  "Play_UI_Squad_Invite" },
                { UISoundEventTypes.ZoneOfContestActivation,  "Play_UI_Boss_Activation" },
                { UISoundEventTypes.ZoneOfContestWin,         "Play_UI_Boss_Win" },
                { UISoundEventTypes.ZoneOfContestLose,        "Play_UI_Boss_Lost" },
                { UISoundEventTypes.LevelUp,                  "Play_UI_LevelUp" },
                { UISoundEventTypes.CurrencyReceived,         "Play_UI_Currency" },
                { UISoundEventTypes.PlayerKill,               "Play_UI_Kill" },
            };

            _uiMusicMap = new Dictionary<UIMusicTypes, string> {
                { UIMusicTypes.MainMenu,  "Menu_Music_LP" },
            };

            _enabled = true;
            // The UI emitter is created as soon as the service is built.
            CheckUIGameObject();
        }
        
        public void SetVolume(float volume) {
            // Clamped to 0–1 and then scaled, so 0.35 becomes 35, -1 becomes 0 and 2 becomes 100.
            volume = Mathf.Clamp01(volume) * 100f;
            AkSoundEngine.SetRTPCValue(VolumeKey, volume);
        }

        public void SendSoundEvent(ISoundInputParams soundInputParams) {
            if(!_enabled)
                return;

            // Any other ISoundInputParams implementation throws InvalidCastException here.
            WwiseSoundInputParams inputParams = (WwiseSoundInputParams) soundInputParams;
            if (inputParams.go == null)
                return;

            // Refreshes the emitter's position before posting, when the caller asks for it.
            if (inputParams.isUpdatePosition)
                AkSoundEngine.SetObjectPosition(inputParams.go, inputParams.go.transform);
            
            AkSoundEngine.PostEvent(inputParams.eventName, inputParams.go);
        }

        public void SetSoundEventValue(ISoundInputParams soundInputParams, float value) {
            if(!_enabled)
                return;

            WwiseSoundInputParams inputParams = (WwiseSoundInputParams) soundInputParams;
            if (inputParams.go == null)
                return;

            // Here eventName is used as the game parameter's name, set on this object only.
            AkSoundEngine.SetRTPCValue(inputParams.eventName, value, inputParams.go);
        }

        public bool IsObjectRegistered(GameObject go) {
            return AkSoundEngine.IsGameObjectRegistered(go);
        }

        /// <summary>
        /// Adds AkGameObj only when it is absent. firstView selects Player_1P, otherwise Player_3P,
        /// in the PlayerPerspective switch group.
        /// </summary>
        public void RegisterObject(GameObject go, bool firstView) {
           if(go.GetComponent<AkGameObj>() == null)
               go.AddComponent<AkGameObj>();
           
            AkSoundEngine.RegisterGameObj(go, go.name);
            AkSoundEngine.SetObjectPosition(go, go.transform);
            AkSoundEngine.SetSwitch(PlayerPerspectiveGroup, firstView ? PlayerPerspective1P: PlayerPerspective3P, go);
        }

        /// <summary>
        /// A null object stops every sound globally.
        /// </summary>
        public void StopAll(GameObject go) {
            if(go != null)
                AkSoundEngine.StopAll(go);
            else
                AkSoundEngine.StopAll();
        }

        public void UnregisterObject(GameObject go) {
            AkSoundEngine.UnregisterGameObj(go);
        }

        /// <summary>
        /// Also unregisters the UI emitter, then destroys it. The next UI sound or music call
        /// recreates it through CheckUIGameObject.
        /// </summary>
        public void UnregisterAll() {
            AkSoundEngine.UnregisterAllGameObj();

            if (_uiGameObject == null)
                return;
            
            Object.Destroy(_uiGameObject);
            _uiGameObject = null;
        }

        public void SendUISoundEvent(UISoundEventTypes uiSoundEventType) {
            if(!_uiSoundMap.TryGetValue(uiSoundEventType, out string eventName))
                return;
            
            CheckUIGameObject();
            AkSoundEngine.PostEvent(eventName, _uiGameObject);
        }

        public void PlayMusic(UIMusicTypes uiMusicTypes) {
            if(!_uiMusicMap.TryGetValue(uiMusicTypes, out string eventName))
                return;

            CheckUIGameObject();
            // The stored name is wrapped with a prefix, so MainMenu posts "Play_Menu_Music_LP"
            // here and "Stop_Menu_Music_LP" in StopMusic.
            AkSoundEngine.PostEvent($"Play_{eventName}", _uiGameObject);
        }

        public void StopMusic(UIMusicTypes uiMusicTypes) {
            if(!_uiMusicMap.TryGetValue(uiMusicTypes, out string eventName))
                return;
            
            CheckUIGameObject();
            AkSoundEngine.PostEvent($"Stop_{eventName}", _uiGameObject);
        }
        
        private void CheckUIGameObject() {
            // An existing emitter is kept only while the engine still reports it registered.
            // Otherwise it is destroyed and replaced.
            if (_uiGameObject != null && IsObjectRegistered(_uiGameObject))
                return;

            if (_uiGameObject != null)
                Object.Destroy(_uiGameObject);

            // Registered as first-person, and kept across scene loads by DontDestroyOnLoad.
            _uiGameObject = new GameObject("UI-SoundEmitter");
            RegisterObject(_uiGameObject, true);
            Object.DontDestroyOnLoad(_uiGameObject);
        }
    }
}

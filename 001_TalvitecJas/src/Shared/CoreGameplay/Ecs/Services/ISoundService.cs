using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// The game's sound: events posted on registered scene objects, UI sounds and music on a shared
    /// emitter, and the master volume.
    /// </summary>
    public interface ISoundService
    {
        void SetVolume(float volume);

        void SendSoundEvent(ISoundInputParams soundInputParams);

        void SetSoundEventValue(ISoundInputParams soundInputParams, float value);

        bool IsObjectRegistered(GameObject go);

        void RegisterObject(GameObject go, bool firstView);

        void StopAll(GameObject go);

        void UnregisterObject(GameObject go);

        void UnregisterAll();

        void SendUISoundEvent(UISoundEventTypes uiSoundEventType);

        void PlayMusic(UIMusicTypes uiMusicTypes);

        void StopMusic(UIMusicTypes uiMusicTypes);
    }
}

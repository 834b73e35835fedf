/*
 * Implements ISoundService as a no-op: every method returns without doing anything, Enabled always
 * reads true and ignores writes, and IsObjectRegistered reports true for any object. The shared
 * static Instance can be passed wherever an ISoundService is required but no sound should play.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    public class EmptySoundService: ISoundService
    {
        /// <summary>
        /// A single shared instance is enough because the class holds no state.
        /// </summary>
        public static readonly ISoundService Instance = new EmptySoundService();

        public bool Enabled
        {
            get { return true; }
            set { }
        }

        public void SetVolume(float volume)
        {
        }

        public void SendSoundEvent(ISoundInputParams soundInputParams)
        {
        }

        public void SetSoundEventValue(ISoundInputParams soundInputParams, float value)
        {
        }

        /// <summary>
        /// Returns true for every object, including null, so callers never see an unregistered
        /// object.
        /// </summary>
        public bool IsObjectRegistered(GameObject go)
        {
            return true;
        }

        public void RegisterObject(GameObject go, bool firstView)
        {
        }

        public void StopAll(GameObject go)
        {
        }

        public void UnregisterObject(GameObject go)
        {
        }

        public void UnregisterAll()
        {
        }

        public void SendUISoundEvent(UISoundEventTypes uiSoundEventType)
        {
        }

        public void PlayMusic(UIMusicTypes uiMusicTypes)
        {
        }

        public void StopMusic(UIMusicTypes uiMusicTypes)
        {
        }
    }
}

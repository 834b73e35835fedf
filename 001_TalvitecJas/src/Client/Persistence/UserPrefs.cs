/*
 * Wraps PlayerPrefs so every key belongs to the current player.
 */
namespace Talvitec.Jas.Client.Persistence
{
    using Client.Meta;
    using UnityEngine;

    public sealed class UserPrefs
    {
        private readonly IPlayerManagerHighLevel _playerManager;

        public UserPrefs(IPlayerManagerHighLevel playerManager)
        {
            _playerManager = playerManager;
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(GetUserKey(key), value);
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(GetUserKey(key), defaultValue);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(GetUserKey(key), value);
        }

        public string GetString(string key, string defaultValue = null)
        {
            return PlayerPrefs.GetString(GetUserKey(key), defaultValue);
        }

        public void SetBool(string key, bool value)
        {
            // Booleans are stored as 1 or 0.
            PlayerPrefs.SetInt(GetUserKey(key), value ? 1 : 0);
        }

        public bool GetBool(string key, bool defaultValue = false)
        {
            // Any stored value other than 1 reads as false.
            return PlayerPrefs.GetInt(GetUserKey(key), defaultValue ? 1 : 0) == 1;
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(GetUserKey(key), value);
        }

        public float GetFloat(string key, float defaultValue = 0)
        {
            return PlayerPrefs.GetFloat(GetUserKey(key), defaultValue);
        }

        private string GetUserKey(string key)
        {
            // For example, id "p1" and key "sound" give "p1_sound". The id is read on each call,
            // so a different player sees different values.
            return _playerManager.PlayerState.Id.Value + "_" + key;
        }
    }
}

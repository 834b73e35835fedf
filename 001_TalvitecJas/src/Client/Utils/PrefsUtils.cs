/*
 * Stores booleans in PlayerPrefs as the ints 1 and 0. On read, only a stored 1 counts as true, and
 * a missing key returns the default.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Utils
{
    public static class PrefsUtils
    {
        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; 
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}

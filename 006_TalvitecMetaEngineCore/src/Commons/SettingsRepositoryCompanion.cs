/*
 * Synchronous extension helpers that keep byte arrays in the settings repository as base64 text.
 * Each one blocks on the repository's async calls.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Commons
{
    /// <summary>
    /// Byte array settings, stored as base64 strings. The calls wait for the repository.
    /// </summary>
    public static class SettingsRepositoryCompanion
    {
        private const string Author = "system";

        public static Maybe<byte[]> GetByteArraySetting(this ISettingsRepository settings, string key)
        {
            var found = settings.GetActualSettings(new[] {key}).GetAwaiter().GetResult();
            // A missing key gives None. A stored value that is not valid base64 makes
            // Convert.FromBase64String throw a FormatException.
            return found.TryGetValue(key, out var setting)
                ? Maybe.Some(Convert.FromBase64String(setting.Value.AsString()))
                : Maybe.None<byte[]>();
        }

        public static void SetByteArraySetting(this ISettingsRepository settings, string key, byte[] value)
        {
            var found = settings.GetActualSettings(new[] {key}).GetAwaiter().GetResult();
            // The version just read is sent back as the update's last known version, or 0 when the
            // key is absent. The read and the save are two separate repository calls.
            var lastKnownVersion = found.TryGetValue(key, out var setting) ? setting.Version : 0;
            var update = new SettingUpdate(lastKnownVersion, Convert.ToBase64String(value));
            settings.SaveSettings(new Dictionary<string, SettingUpdate> {{key, update}}, DateTime.UtcNow, Author)
                .GetAwaiter().GetResult();
        }
    }
}

/*
 * Stores and loads AuthTokenSettings in a settings repository as MessagePack bytes under one fixed
 * key, mapping between the settings object and a serializable Dto with the same five fields.
 */
using MessagePack;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Auth
{
    public static class AuthTokenSettingsCompanion
    {
        const string Key = "AuthTokenSettings";
        
        /// <summary>
        /// Integer keys fix each field's position in the stored bytes, so renumbering them would
        /// stop previously saved settings from loading correctly.
        /// </summary>
        [MessagePackObject(false)]
        public class Dto
        {
            [Key(0)]
            public byte[] AesKey { get; set; }
            [Key(1)]
            public byte[] AesIv { get; set; }
            [Key(2)]
            public string[] HmacSalt { get; set; }
            [Key(3)]
            public byte[] HmacKey { get; set; }
            [Key(4)]
            public System.TimeSpan AuthTokenDuration { get; set; }
        }

        public static AuthTokenSettings GetAuthTokenSettings(
            this ISettingsRepository settings
        )
        {
            // Missing settings are an error rather than a default, so they must have been saved
            // with SetAuthTokenSettings before they are read.
            if (!settings.GetByteArraySetting(Key).TryGet(out var value))
            {
                throw new MetaEngineException("Auth token settings is not set.");
            }

            var dto = MessagePackSerializer.Deserialize<Dto>(value);
            return new AuthTokenSettings(dto.AesKey, dto.AesIv, dto.HmacSalt, dto.HmacKey, dto.AuthTokenDuration);
        }

        public static void SetAuthTokenSettings(
            this ISettingsRepository settings,
            AuthTokenSettings authTokenSettings
        )
        {
            var dto = new Dto
            {
                AesKey = authTokenSettings.AesKey,
                AesIv = authTokenSettings.AesIv,
                HmacKey = authTokenSettings.HmacKey,
                HmacSalt = authTokenSettings.HmacSalt,
                AuthTokenDuration = authTokenSettings.AuthTokenDuration
            };

            var value = MessagePackSerializer.Serialize(dto);
            settings.SetByteArraySetting(Key, value);
        }
    }
}

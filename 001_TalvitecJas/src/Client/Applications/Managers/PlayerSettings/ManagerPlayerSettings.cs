/*
 * Reads and writes player settings directly through Unity PlayerPrefs on every property access,
 * with no in-memory cache and one fixed key per setting. Id and NickName create and store a value
 * the first time they are read empty, and changing Id raises OnPlayerChanged. Init must run before
 * DefaultScreenResolution is read, since only InitDefaultResolution sets it.
 */
using System;
using UnityEngine;  
using Talvitec.Jas.Client.RateUs;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Jas.Client.Settings;

namespace Talvitec.Jas.Client.Applications.Managers.PlayerSettings {
    public class ManagerPlayerSettings : IManagerPlayerSettings {
        private const string IdKey = "idKey";
        private const string SensitivityKey = "sensitivityKey";
        private const string SoundVolumeKey = "soundVolumeKey";
        private const string NickKey = "nickKey";
        private const string GdprAcceptKey = "gdprAcceptKey";
        private const string FullScreenKey = "fullScreenKey";
        private const string ScreenResolutionKey = "screenResolutionKey";
        private const string ScreenResolutionKeyX = "screenResolutionKey.x";
        private const string ScreenResolutionKeyY = "screenResolutionKey.y";
        private const string FactionKey = "SelectedFaction";

        private const string DefaultScreenResolutionKey = "defaultScreenResolutionKey";
        private const string DefaultScreenResolutionKeyX = "defaultScreenResolutionKey.x";
        private const string DefaultScreenResolutionKeyY = "defaultScreenResolutionKey.y";
        private const string RateUsShowedKey = "RateUsShowed";
        private const string BattlesCountRetryShowRateUsKey = "BattlesCountRetryShowRateUsKey";

        /// <summary>
        /// Defaults to 0 when nothing is stored.
        /// </summary>
        public int BattlesCountRetryShowRateUs { 
            get => PlayerPrefs.GetInt(BattlesCountRetryShowRateUsKey, 0);
            set => PlayerPrefs.SetInt(BattlesCountRetryShowRateUsKey, value); }

        public event Action OnPlayerChanged;

        /// <summary>
        /// Returns the stored id; on first read it creates a GUID and stores it through the setter,
        /// which raises OnPlayerChanged.
        /// </summary>
        public string Id {
            get {
                var result = PlayerPrefs.GetString(IdKey, string.Empty);
                if (!string.IsNullOrEmpty(result)) {
                    return result;
                }

                result = Guid.NewGuid().ToString();
                Id = result;

                return result;
            }
            set {
                // Writing the same id again does nothing and fires no event.
                if(PlayerPrefs.GetString(IdKey, string.Empty) == value) {
                    return;
                }

                PlayerPrefs.SetString(IdKey, value);
                OnPlayerChanged?.Invoke();
            }
        }

        public float Sensitivity {
            get => PlayerPrefs.GetFloat(SensitivityKey, DefaultSensitivity);
            set => PlayerPrefs.SetFloat(SensitivityKey, value);
        }

        public Faction SelectedFaction {
            get {
                // Falls back to Bastion's name when no faction is stored; Faction.ValueOf turns
                // the stored name back into a Faction.
                var factionKey = PlayerPrefs.GetString(FactionKey, Faction.Bastion.Name);
                return Faction.ValueOf(factionKey);
            }
            set {
                PlayerPrefs.SetString(FactionKey, value.Name);
            }
        }

        public float DefaultSensitivity => 1;

        public float SoundVolume {
            get => PlayerPrefs.GetFloat(SoundVolumeKey, DefaultSoundVolume);
            set {
                // Clamped into 0..1 before storing, so 1.5 is saved as 1 and -0.2 as 0.
                value = Mathf.Clamp01(value);
                PlayerPrefs.SetFloat(SoundVolumeKey, value);
            }
        }
        public float DefaultSoundVolume => 1;

        public string NickName {
            get {
                var result = PlayerPrefs.GetString(NickKey, string.Empty);
                if(string.IsNullOrEmpty(result)) {
                    result = GenerateNickName();
                    // Stores the generated name, so later reads return the same one.
                    NickName = result;
                }

                return result;
            }
            set => PlayerPrefs.SetString(NickKey, value);
        }

        public bool GdprAccept {
            // Booleans are stored as 1 or 0, and any other stored int reads as false.
            get => PlayerPrefs.GetInt(GdprAcceptKey, 0) == 1;
            set => PlayerPrefs.SetInt(GdprAcceptKey, value ? 1 : 0);
        }

        public bool IsFullScreen {
            get => PlayerPrefs.GetInt(FullScreenKey, DefaultFullScreen ? 1 : 0) == 1;
            set => PlayerPrefs.SetInt(FullScreenKey, value ? 1 : 0);
        }

        public bool DefaultFullScreen => true;

        public Vector2Int ScreenResolution {
            get {
                // Without a saved value, each axis falls back to the current screen size.
                var x = PlayerPrefs.GetInt(ScreenResolutionKeyX, UnityEngine.Screen.width);
                var y = PlayerPrefs.GetInt(ScreenResolutionKeyY, UnityEngine.Screen.height);

                return new Vector2Int(x, y);
            }
            set {
                PlayerPrefs.SetInt(ScreenResolutionKeyX, value.x);
                PlayerPrefs.SetInt(ScreenResolutionKeyY, value.y);
            }
        }

        public Vector2Int DefaultScreenResolution { get; private set; }
        /// <summary>
        /// The stored int is cast to RateUsMode without a check, and 0 is used when nothing is
        /// stored.
        /// </summary>
        public RateUsMode RateUsState { get => (RateUsMode)PlayerPrefs.GetInt(RateUsShowedKey, 0); set => PlayerPrefs.SetInt(RateUsShowedKey, (int)value); }

        public void Init() {
            InitDefaultResolution();
        }

        /// <summary>
        /// Records the screen size from the first run as the default and keeps it across runs, so
        /// later calls read the stored pair. If either key is missing, both are written: the
        /// present one with its stored value and the other with the current screen size.
        /// </summary>
        private void InitDefaultResolution() {
            var defaultX = PlayerPrefs.GetInt(DefaultScreenResolutionKeyX, UnityEngine.Screen.width);
            var defaultY = PlayerPrefs.GetInt(DefaultScreenResolutionKeyY, UnityEngine.Screen.height);

            if(!PlayerPrefs.HasKey(DefaultScreenResolutionKeyX) || !PlayerPrefs.HasKey(DefaultScreenResolutionKeyY)) {
                PlayerPrefs.SetInt(DefaultScreenResolutionKeyX, defaultX);
                PlayerPrefs.SetInt(DefaultScreenResolutionKeyY, defaultY);
            }

            DefaultScreenResolution = new Vector2Int(defaultX, defaultY);
        }

        /// <summary>
        /// Builds "Player " followed by five characters picked from Alphabet.Chars. Each call uses
        /// a new Random, and the index is taken modulo Alphabet.Size to stay in range.
        /// </summary>
        private static string GenerateNickName() {
            var result = "Player ";
            var rnd = new System.Random();
            for(int i = 0; i < 5; ++i) {
                var c = Alphabet.Chars[Math.Abs(rnd.Next()) % Alphabet.Size];
                result += c.ToString();
            }

            return result;
        }
    }
}

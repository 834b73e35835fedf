/*
 * Loads and serves localized strings from text assets under Resources/Localization. Initialize
 * reads the supported-language list, sets fallback chains, and picks the current language from
 * PlayerPrefs, the system language, a chain substitute or English. It then builds the key map. The
 * Keys file lists one key per line, and each language file holds translations on the same line
 * numbers. The nested TranslateBuilder fills each key from the first language file with a
 * non-empty line at that index, loading files lazily in preferred, chained, then English order.
 * GetTranslate returns the key itself for unknown keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.Core.Localizations
{
    public class ManagerLocalization : IInitializable, IDisposable, ILocalizationManager
    {
        private const string Keys = "Keys";
        private const string Languages = "Langs";
        private const string LocalizationFolder = "Localization";
        private const string CurrentLanguagesKey = "currentLangKey";

        /// <summary>
        /// Case-insensitive map rebuilt on each language change; a key untranslated in every tried
        /// file maps to itself.
        /// </summary>
        private readonly Dictionary<string, string> _keyTranslateMap = new Dictionary<string, string>(200, StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Fallback languages tried after the preferred one and before English; filled only by
        /// LoadTranslatePriority.
        /// </summary>
        private readonly Dictionary<SystemLanguage, List<SystemLanguage>> _translatePriority = new Dictionary<SystemLanguage, List<SystemLanguage>>();
        private readonly List<LanguageAdditionalInfo> _supportedLanguages = new List<LanguageAdditionalInfo>();
        /// <summary>
        /// Distinct characters from the third column of each language entry loaded during the last
        /// map build.
        /// </summary>
        private string _currentUniqSymbols = string.Empty;

        public NotifierProperty<SystemLanguage> CurrentLang { get; } = new NotifierProperty<SystemLanguage>();
        public SystemLanguage PreferredLanguage { get; private set; }
        public IEnumerable<SystemLanguage> SupportedLanguages
        {
            get
            {
                foreach (var info in _supportedLanguages)
                    yield return info.language;
            }
        }

        public static string PathLocalizationFolder
        {
            get
            {
                return Path.Combine(Application.dataPath, "Source/Content/Resources", LocalizationFolder);
            }
        }

        public static string PathKeys
        {
            get
            {
                return Path.Combine(PathLocalizationFolder, Keys);
            }
        }

        public static string PathLanguages
        {
            get
            {
                return Path.Combine(PathLocalizationFolder, Languages);
            }
        }

        /// <summary>
        /// Order matters: the language list and chains must exist before LoadCurrentLang builds the
        /// map, since TranslateBuilder reads both.
        /// </summary>
        public void Initialize()
        {
            LoadSupportedLanguages();
            LoadTranslatePriority();
            LoadCurrentLang();
        }

        public static string GetPathTranslateLang(SystemLanguage language)
        {
            return Path.Combine(PathLocalizationFolder, language.ToString());
        }

        public string GetUniqLangSymbols()
        {
            return _currentUniqSymbols;
        }

        /// <summary>
        /// Persists the choice and rebuilds the map before raising CurrentLang, so listeners read
        /// new translations.
        /// </summary>
        public void SetCurrentLang(SystemLanguage lang)
        {
            PreferredLanguage = lang;
            PlayerPrefs.SetString(CurrentLanguagesKey, lang.ToString());
            BuildTranslateMap();
            CurrentLang.Value = lang;
        }

        public string GetTranslate(string key)
        {
            // Null or empty keys yield the literal text null instead of throwing.
            if (string.IsNullOrEmpty(key))
                return "null";

            return GetLocalizeNotProcessed(key);
        }

        public bool TryTranslate(string key, out string value)
        {
            // Unlike GetTranslate, a missing key gives false rather than the key itself; a null
            // key throws from Dictionary.
            return _keyTranslateMap.TryGetValue(key, out value);
        }

        public string GetTranslateLanguage(SystemLanguage lang)
        {
            foreach (var languageAdditionalInfo in _supportedLanguages)
            {
                if (languageAdditionalInfo.language == lang)
                    return languageAdditionalInfo.translate;
            }

            // Unsupported languages get the fixed string key_lang.
            return "key_lang";
        }

        public string GetTranslate(string key, params object[] data)
        {
            try
            {
                // The translation is a string.Format pattern, e.g. "Score: {0}" with 42 gives
                // "Score: 42". A bad pattern or too few arguments is rethrown with every parameter
                // listed.
                return string.Format(GetLocalizeNotProcessed(key), data);
            }
            catch (Exception ex)
            {
                string message;
                if (data == null)
                {
                    message = "params data is null";
                }
                else
                {
                    message = "params count: " + data.Length;
                    for (var i = 0; i < data.Length; i++)
                    {
                        var param = data[i] == null ? "null" : data[i];
                        message += string.Format("i:{0} param:{1}", i, param);
                    }
                }

                throw new ArgumentException("Localize getTranslate exception key:" + key + " params:" + message, ex);
            }
        }

        public void Dispose()
        {
        }

        private void BuildTranslateMap()
        {
            var assetsForUnload = new List<TextAsset>();
            var keys = LoadLocalizationFile(Keys);
            assetsForUnload.Add(keys);

            // Splitting on CR and LF and dropping empty entries handles CRLF files. Each key's
            // position here is the line index looked up in every language file.
            var keyNames = keys.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            _keyTranslateMap.Clear();
            var translateBuilder = new TranslateBuilder(this, keyNames.Length);

            for (var index = 0; index < keyNames.Length; index++)
            {
                var key = keyNames[index];
                // Keys with no translation in any tried language fall back to the key text itself.
                if (!translateBuilder.GetTranslate(index, out var translate))
                    translate = key;
                // Add throws on a repeated key, including keys differing only in case under the
                // case-insensitive comparer.
                _keyTranslateMap.Add(key, translate);
            }

            // Language files are unloaded once every key is resolved; the Keys asset is unloaded
            // at the end.
            translateBuilder.Unload();
            var builder = new StringBuilder(translateBuilder.UniqSymbols.Count);
            foreach (var symbol in translateBuilder.UniqSymbols)
            {
                builder.Append(symbol);
            }

            _currentUniqSymbols = builder.ToString();
            foreach (var asset in assetsForUnload)
                Resources.UnloadAsset(asset);
        }

        private void LoadSupportedLanguages()
        {
            var textAsset = LoadLocalizationFile(Languages);
            // Each line is tab-separated: enum name, display name, optional special characters.
            // Lines whose first column does not parse as SystemLanguage are skipped.
            var languages = textAsset.text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Select(it => it.Trim());
            _supportedLanguages.Clear();
            foreach (string languageKey in languages)
            {
                var currParse = languageKey.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (Enum.TryParse<SystemLanguage>(currParse[0], out var systemLanguage))
                {
                    var language = currParse[1];
                    var uniqSymbols = string.Empty;
                    if (currParse.Length > 2)
                    {
                        uniqSymbols = currParse[2];
                    }

                    var info = new LanguageAdditionalInfo
                    {
                        language = systemLanguage,
                        translate = language,
                        uniqSymbols = uniqSymbols
                    };

                    _supportedLanguages.Add(info);
                }
            }

            Resources.UnloadAsset(textAsset);
        }

        private TextAsset LoadLocalizationFile(string fileName)
        {
            return Resources.Load<TextAsset>("Localization/" + fileName);
        }

        private string GetLocalizeNotProcessed(string key)
        {
            // Unknown keys come back unchanged, so missing entries show as raw keys.
            return _keyTranslateMap.GetValueOrDefault(key, key);
        }

        /// <summary>
        /// Ukrainian and Belarusian fall back to Russian, the Chinese variants to
        /// ChineseSimplified. Dictionary.Add means this may run only once per instance.
        /// </summary>
        private void LoadTranslatePriority()
        {
            _translatePriority.Add(SystemLanguage.Ukrainian, new List<SystemLanguage>() {SystemLanguage.Russian});
            _translatePriority.Add(SystemLanguage.Belarusian, new List<SystemLanguage>() {SystemLanguage.Russian});
            _translatePriority.Add(SystemLanguage.Chinese, new List<SystemLanguage>() {SystemLanguage.ChineseSimplified});
            _translatePriority.Add(SystemLanguage.ChineseTraditional, new List<SystemLanguage>() {SystemLanguage.ChineseSimplified});
        }

        private void LoadCurrentLang()
        {
            // A saved choice wins. Otherwise the system language is used if listed, else its first
            // chain entry, else English. E.g. an unlisted system Belarusian gives Russian.
            if (!Enum.TryParse<SystemLanguage>(PlayerPrefs.GetString(CurrentLanguagesKey, string.Empty), out var language))
            {
                language = Application.systemLanguage;
                if (!SupportedLanguages.Contains(language))
                {
                    if (_translatePriority.TryGetValue(language, out var languages) && languages.Count > 0)
                    {
                        language = languages[0];
                    }
                    else
                    {
                        language = SystemLanguage.English;
                    }
                }
            }

            // Unlike SetCurrentLang, CurrentLang is raised before the map is built, and nothing is
            // written to PlayerPrefs.
            PreferredLanguage = language;
            CurrentLang.Value = language;
            BuildTranslateMap();
        }

        private class LanguageAdditionalInfo
        {
            public SystemLanguage language;
            public string translate;
            public string uniqSymbols;
        }

        /// <summary>
        /// Per-build cache of language files in the order first loaded; for each index, earlier
        /// files win.
        /// </summary>
        private class TranslateBuilder
        {
            private readonly List<KeyValuePair<SystemLanguage, string[]>> _translates;
            private readonly ManagerLocalization _managerLocalization;
            private readonly List<TextAsset> _textAssets;
            public readonly HashSet<char> UniqSymbols = new HashSet<char>();

            public TranslateBuilder(ManagerLocalization managerLocalization, int keysCount)
            {
                _textAssets = new List<TextAsset>();
                _managerLocalization = managerLocalization;
                _translates = new List<KeyValuePair<SystemLanguage, string[]>>(keysCount);
            }

            public void Unload()
            {
                foreach (var asset in _textAssets)
                    Resources.UnloadAsset(asset);
                _textAssets.Clear();
            }

            public bool GetTranslate(int index, out string result)
            {
                if (StepGetTranslate(index, out result))
                    return true;

                StepFillLanguage(_managerLocalization.PreferredLanguage);
                if (StepGetTranslate(index, out result))
                    return true;

                if (_managerLocalization._translatePriority.TryGetValue(_managerLocalization.PreferredLanguage, out var languages))
                {
                    foreach (var language in languages)
                    {
                        StepFillLanguage(language);
                        if (StepGetTranslate(index, out result))
                            return true;
                    }
                }

                //fallback language
                StepFillLanguage(SystemLanguage.English);
                if (StepGetTranslate(index, out result))
                    return true;

                result = null;
                return false;
            }

            private bool StepGetTranslate(int index, out string result)
            {
                for (var i = 0; i < _translates.Count; i++)
                {
                    // Files shorter than the key list contribute nothing for higher indices.
                    if (_translates[i].Value.Length > index)
                    {
                        var text = _translates[i].Value[index];
                        if (!string.IsNullOrEmpty(text))
                        {                          
                            result = text;
                            return true;
                        }
                    }
                }

                result = null;
                return false;
            }

            private void StepFillLanguage(SystemLanguage language)
            {
                // A language is loaded at most once per build; a missing file adds nothing and is
                // attempted again on the next call.
                if (!ExistTranslate(language))
                {
                    var asset = _managerLocalization.LoadLocalizationFile(language.ToString());
                    if (asset != null)
                    {
                        _textAssets.Add(asset);
                        // Empty lines are kept so positions stay aligned with key indices;
                        // stripping CR handles CRLF files.
                        var text = asset.text.Split(new string[] { "\n" }, StringSplitOptions.None);
                        for (var i = 0; i < text.Length; i++)
                        {
                            text[i] = text[i].Replace("\n", string.Empty);
                            text[i] = text[i].Replace("\r", string.Empty);
                        }

                        _translates.Add(new KeyValuePair<SystemLanguage, string[]>(language, text));
                        var languageInfo = _managerLocalization._supportedLanguages.FirstOrDefault(x => x.language == language);
                        if (languageInfo == null)
                        {
                            // A language file without a matching supported-list entry aborts the
                            // whole build.
                            throw new Exception($"{this}. Not found languageInfo. Language: {language}");
                        }

                        // Merges this language's special characters into the build-wide set.
                        for (var i = 0; i < languageInfo.uniqSymbols.Length; i++)
                        {
                            var current = languageInfo.uniqSymbols[i];
                            if (!UniqSymbols.Contains(current))
                            {
                                UniqSymbols.Add(current);
                            }
                        }
                    }
                }
            }

            private bool ExistTranslate(SystemLanguage lang)
            {
                foreach (var languages in _translates)
                {
                    if (languages.Key == lang)
                        return true;
                }

                return false;
            }
        }
    }
}

/*
 * Localization contract: the current SystemLanguage is an observable NotifierProperty changed
 * through SetCurrentLang, and keys are translated plainly, with format arguments, or through
 * TryTranslate's bool-and-out-value pattern.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Localizations
{
    public interface ILocalizationManager
    {
        ExtendedTypes.NotifierProperty<SystemLanguage> CurrentLang { get; }
        IEnumerable<SystemLanguage> SupportedLanguages { get; }

        void SetCurrentLang(SystemLanguage lang);
        string GetTranslate(string key);
        
        string GetTranslateLanguage(SystemLanguage lang);


        string GetTranslate(string key, params object[] data);

        bool TryTranslate(string key, out string value);
    }
}

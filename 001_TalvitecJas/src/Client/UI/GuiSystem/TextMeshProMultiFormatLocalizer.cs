/*
 * Fills a TextMeshPro label from several translations: each key in localizeKeys is translated in
 * order, and the results become the arguments of format.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Localizations;
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    [PublicAPI]
    public class TextMeshProMultiFormatLocalizer : MonoBehaviour, ITextLocalizer
    {
        [SerializeField]
        private TextMeshProUGUI label = null;

        [SerializeField]
        private string format = "{0}";

        [SerializeField]
        private List<string> localizeKeys = null;

        /// <summary>
        /// Shared by every instance and cleared on each call, so one Localize call must finish
        /// before another starts.
        /// </summary>
        private static readonly List<object> CachedList = new List<object>();

        public void Localize(ILocalizationManager localizationManager)
        {
            CachedList.Clear();
            foreach (var key in localizeKeys)
            {
                CachedList.Add(localizationManager.GetTranslate(key));
            }

            // Keys for "Red" and "Blue" with format "{0} / {1}" give "Red / Blue". The default
            // "{0}" shows only the first translation.
            label.text = string.Format(format, CachedList.ToArray());
        }
    }
}

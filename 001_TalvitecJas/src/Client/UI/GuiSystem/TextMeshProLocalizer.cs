/*
 * Writes the translation of localizeKey into a TextMeshPro label, optionally wrapped by a format
 * string. A missing label is logged with the object's name and hierarchy path, and the label is
 * left unchanged.
 */
using System;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Shared.Logging;
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    [PublicAPI]
    public class TextMeshProLocalizer : TextLocalizer
    {
        /// <summary>
        /// Lazy, so the logger is created on first use rather than when the type loads.
        /// </summary>
        private static readonly Lazy<ILog> Log = new Lazy<ILog>(LogManager.CreateLog<TextMeshProLocalizer>);

        [SerializeField]
        private TextMeshProUGUI label = null;

        [SerializeField]
        private string format = null;

        public override void Localize(ILocalizationManager localizationManager)
        {
            if (label == null)
            {
                Log.Value.Error("Label for localization is null. GameObjectName: " + gameObject.name + ". Path: " + gameObject.transform.GetFullPathInHierarchy());
                return;
            }
            
            var translate = localizationManager.GetTranslate(localizeKey);
            // With format "Score: {0}" and translation "Points" the label reads "Score: Points",
            // and an empty format leaves the translation bare.
            label.text = string.IsNullOrEmpty(format) ? translate : string.Format(format, translate);
        }
    }
}

/*
 * Writes the translation of the inherited localizeKey straight into a Unity UI Text label, with no
 * formatting step.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Localizations;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    [PublicAPI]
    public class UguiLocalizer : TextLocalizer
    {
        [SerializeField]
        private Text label;

        public override void Localize(ILocalizationManager localizationManager)
        {
            label.text = localizationManager.GetTranslate(localizeKey);
        }
    }
}

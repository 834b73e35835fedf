/*
 * Base for components that write the translation of the serialized localizeKey into a text
 * element, with each subclass choosing the element and the formatting.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Localizations;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    [PublicAPI]
    public abstract class TextLocalizer : MonoBehaviour, ITextLocalizer
    {
        [SerializeField]
        protected string localizeKey;

        public abstract void Localize(ILocalizationManager localizationManager);
    }
}

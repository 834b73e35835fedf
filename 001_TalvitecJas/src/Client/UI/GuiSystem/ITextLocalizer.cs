/*
 * Applies localization using the ILocalizationManager passed in.
 */
using Talvitec.Jas.Client.Core.Localizations;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    public interface ITextLocalizer
    {
        void Localize(ILocalizationManager localizationManager);
    }
}

/*
 * Displays a remaining time span as text, using the injected localization manager's timer format
 * for the TimeSpan handed to SetText by the base timer class.
 */
using Talvitec.Jas.Client.Core.Localizations;
using TMPro;
using Zenject;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentSimpleTimerText : BaseGuiViewComponentTimerText,INeedInjection
    {
        [Inject] private readonly ILocalizationManager _localization;
        
        protected override void SetText(System.TimeSpan timeSpan)
        {
            this.text.text = _localization.GetTimerText(timeSpan);
        }
    }
}

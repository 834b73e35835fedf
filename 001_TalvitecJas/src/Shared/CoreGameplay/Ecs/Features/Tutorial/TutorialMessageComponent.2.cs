/*
 * Component holding the localization key of a tutorial message; Events generates listener
 * notifications for it.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial
{
    [Events]
    public sealed class TutorialMessageComponent : IComponent
    {
        public string messageLocalizationKey;
    }
}

/*
 * Fans one poll out to several input-event providers while acting as a provider itself.
 * PollEventsTo hands the same InputContext to each added provider, in the order Add received them;
 * with none added, polling does nothing.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    public class InputEventsComposition : IInputEventsProvider
    {
        private readonly List<IInputEventsProvider> _providers = new List<IInputEventsProvider>();

        public void Add(IInputEventsProvider provider)
        {
            _providers.Add(provider);
        }

        public void PollEventsTo(InputContext context)
        {
            foreach (var provider in _providers) {
                provider.PollEventsTo(context);
            }
        }
    }
}

/*
 * Each Execute hands the input context to the input events provider, so polled events become input
 * entities. ClientDestroyInputEventsSystem later clears them at cleanup.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientPollInputEventsSystem : IExecuteSystem
    {
        private readonly IInputEventsProvider _inputEventsProvider;
        private readonly Contexts _contexts;

        public ClientPollInputEventsSystem(Contexts contexts, IInputEventsProvider inputEventsProvider)
        {
            _inputEventsProvider = inputEventsProvider;
            _contexts = contexts;
        }

        public void Execute()
        {
            _inputEventsProvider.PollEventsTo(_contexts.input);
        }
    }
}

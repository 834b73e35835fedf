/*
 * Client-only component holding the callback object for an ability being stopped on the client.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [Client]
    public class AbilityStopOnClientCallbackComponent : IComponent
    {
        public IAbilityStopOnClientCallback callback;
    }
}

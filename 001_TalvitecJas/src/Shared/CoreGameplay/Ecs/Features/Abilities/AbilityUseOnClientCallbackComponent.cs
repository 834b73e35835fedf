/*
 * Client-only component holding the callback object for an ability being used on the client.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [Client]
    public class AbilityUseOnClientCallbackComponent : IComponent
    {
        public IAbilityUseOnClientCallback callback;
    }
}

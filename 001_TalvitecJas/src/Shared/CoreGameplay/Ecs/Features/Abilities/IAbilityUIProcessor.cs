/*
 * Runs an ability's HUD view: it updates from the client and server entities, exposes a view name,
 * hands over input as AbilityInputEvent flags, reacts to reloads, and can be removed.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public interface IAbilityUIProcessor
    {
        void Remove();
        void Update(ClientEntity clientAbility, ServerEntity serverAbility);
        
        string ViewName { get; }
        AbilityInputEvent ConsumeAbilityInputEvent();
        void OnAbilityReloaded();
    }
}

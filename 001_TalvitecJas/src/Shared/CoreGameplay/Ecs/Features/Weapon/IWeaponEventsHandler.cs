/*
 * Handles one events entity for weapons, with the contexts.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public interface IWeaponEventsHandler {
        void HandleEvent(Contexts contexts, EventsEntity eventEntity);
    }
}

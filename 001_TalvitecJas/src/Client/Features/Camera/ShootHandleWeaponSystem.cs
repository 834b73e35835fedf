/*
 * Each frame, forwards every weapon-shoot event to the matching client weapon's own event handler.
 * The weapon is looked up by the event's weapon id. An event is skipped when its weapon is missing
 * or lacks either the weapon or the weapon-events component.
 */
using Entitas;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class ShootHandleWeaponSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<EventsEntity> _shootingGroup;
        private readonly IAllOfMatcher<ClientEntity> _weaponsWithHandleWeaponsEvents;
        
        public ShootHandleWeaponSystem(Contexts contexts)
        {
            this._contexts = contexts;
            _shootingGroup = this._contexts.events.GetGroup(EventsMatcher.WeaponShootEvent);
            // The matcher is tested against each entity found by id rather than iterated as a
            // group.
            _weaponsWithHandleWeaponsEvents = ClientMatcher.AllOf(ClientMatcher.Weapon, ClientMatcher.ClientWeaponEvents);
        }

        public void Execute()
        {
            foreach (var eventsEntity in _shootingGroup)
            {
                var clientWeapon = this._contexts.client.GetEntityWithEntityIdentity(eventsEntity.weaponShootEvent.weaponId);
                if (clientWeapon != null && _weaponsWithHandleWeaponsEvents.Matches(clientWeapon))
                    clientWeapon.clientWeaponEvents.handler.HandleEvent(this._contexts, eventsEntity);
            }
        }
    }
}

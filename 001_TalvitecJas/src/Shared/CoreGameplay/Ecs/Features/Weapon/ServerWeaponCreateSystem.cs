/*
 * Handles weapon spawn request events. For each event, the system looks up the character in the
 * server context by entity identity and creates a weapon from the request's blueprint, level, perk
 * levels and slot. A missing character or a creation error is logged. Exceptions are caught per
 * event, so the remaining events are still handled.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public class ServerWeaponCreateSystem : IEventSystem {
        /// <summary>
        /// Events entities carrying a WeaponSpawnRequest, grouped once in the constructor.
        /// </summary>
        public IGroup<EventsEntity> EventsGroup { get; }
        private static readonly ILog Log = LogManager.CreateLog<ServerWeaponCreateSystem>();
        private readonly Contexts _contexts;
        private readonly IEntityIdentityFactory _entityIdentityFactory;
        private readonly JasGameConfig _gameConfig;

        public ServerWeaponCreateSystem(Contexts contexts, IEntityIdentityFactory entityIdentityFactory,
                                        JasGameConfig gameConfig) {
            _contexts = contexts;
            _entityIdentityFactory = entityIdentityFactory;
            _gameConfig = gameConfig;
            EventsGroup = contexts.events.GetGroup(EventsMatcher.WeaponSpawnRequest);
        }

        public void Handle(IReadOnlyCollection<EventsEntity> events) {
            foreach (var @event in events) {
                // Catching inside the loop keeps one failing request from aborting the rest of the
                // batch.
                try {
                    CreateWeapons(@event);
                } catch (System.Exception ex) {
                    Log.Error(ex, "Unexpected error on spawn weapon.");
                }
            }
        }

        private void CreateWeapons(EventsEntity @event) {
            var weaponSpawnRequest = @event.weaponSpawnRequest;
            var characterEntityId = weaponSpawnRequest.characterId;
            var characterEntity = _contexts.server.GetEntityWithEntityIdentity(characterEntityId);
            // A request that arrives before its character exists is logged and dropped; it is not
            // retried here.
            if (characterEntity == null) {
                Log.Error("Entity requested weapon spawn but not exists yet (" + $"entity_id={characterEntityId})");
                return;
            }

            var characterWeaponSpawnResult = SrvWeaponCompanion.CreateServerCharacterWeapon(_contexts, _gameConfig,
                characterEntity,
                _entityIdentityFactory, weaponSpawnRequest.weaponBlueprintId, weaponSpawnRequest.weaponLevel,
                weaponSpawnRequest.weaponPerksLevels, SlotNumber.FromIndex(weaponSpawnRequest.characterSlot));
            // On success the result is discarded and no meta reference is added, unlike in the
            // pipeline system.
            if (characterWeaponSpawnResult.TryGetLeft(out var error))
                Log.Error(error);
        }
    }
}

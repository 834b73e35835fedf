/*
 * Client half of the invisibility ability: a module registers three systems that copy the server's
 * invisibility data onto client ability entities and steer the local player's ability-bound
 * weapon. When a server entity gains Ability and has InvisibilityAbility, a request carrying its
 * id is created in the client context. The init system then copies the server component onto the
 * client entity with the same id, keeping the request until that entity exists. The third system,
 * for abilities the local player controls, cancels Shoot on the weapon bound to the ability's
 * slot, and after a manual deactivation sets Shoot on it.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Config;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility
{
    public static class ClientInvisibilityAbilityGameModule
    {
        public static void Init(Contexts contexts, Talvitec.Jas.Client.CoreGameplay.ClientGameBuilder gameBuilder)
        {
            // The schedule system produces the request entities that
            // ClientInvisibilityAbilityInitSystem consumes.
            gameBuilder.AddInitAbilitySystem(new ClientInvisibilityAbilityInitSystem(contexts));
            gameBuilder.AddInitAbilitySystem(new ClientInvisibilityAbilityScheduleInitSystem(contexts));
            gameBuilder.AddExecAbilitySystem(new ClientInvisibilityAbilityShootOnManualExitSystem(contexts));
        }
    }

    public class ClientInvisibilityAbilityInitSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _requests;
        /// <summary>
        /// Requests are destroyed only after the loop, because destroying an entity removes it from
        /// _requests while that group is being enumerated.
        /// </summary>
        private readonly List<ClientEntity> _entitiesToDestroy;

        public ClientInvisibilityAbilityInitSystem(Contexts contexts)
        {
            _contexts = contexts;
            _requests = contexts.client.GetGroup(ClientMatcher.ClientInvisibilityAbilityRequest);
            _entitiesToDestroy = new List<ClientEntity>();
        }

        public void Execute()
        {
            if (_requests.count == 0)
            {
                return;
            }

            var targetContext = _contexts.client;
            var sourceContext = _contexts.server;

            foreach (var requestEntity in _requests)
            {
                var abilityEntityId = requestEntity.clientInvisibilityAbilityRequest.abilityEntityId;
                var sourceAbility = sourceContext.GetEntityWithEntityIdentity(abilityEntityId);
                var targetAbility = targetContext.GetEntityWithEntityIdentity(abilityEntityId);
                // A request whose client ability entity does not exist yet is neither copied nor
                // destroyed, so it is tried again next frame.
                if (targetAbility == null)
                {
                    continue;
                }

                _entitiesToDestroy.Add(requestEntity);
                // The server-side values overwrite the client entity's; the ability has to exist
                // in both contexts under the same identity.
                sourceAbility.invisibilityAbility.CopyTo(targetAbility);
            }

            foreach (var requestEntity in _entitiesToDestroy)
            {
                requestEntity.Destroy();
            }

            // Cleared so the list starts empty next frame.
            _entitiesToDestroy.Clear();
        }
    }

    [Client]
    public class ClientInvisibilityAbilityRequestComponent : IComponent
    {
        public CcgEntityId abilityEntityId;
    }

    public class ClientInvisibilityAbilityScheduleInitSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        public ClientInvisibilityAbilityScheduleInitSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            // The collector fires when an entity enters the Ability group.
            return context.CreateCollector(ServerMatcher.Ability);
        }

        protected override bool Filter(ServerEntity entity)
        {
            // Checked again at execution time, since by then the entity may have lost Ability or
            // may not carry InvisibilityAbility at all.
            return entity.hasAbility
                && entity.hasInvisibilityAbility;
        }

        protected override void Execute(List<ServerEntity> newAbilities)
        {
            foreach (var ability in newAbilities)
            {
                // Only the identity is passed; the init system resolves it in both contexts later.
                _contexts.client.CreateEntity()
                    .AddClientInvisibilityAbilityRequest(ability.entityIdentity.value);
            }
        }
    }

    public class ClientInvisibilityAbilityShootOnManualExitSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _deactivatedAbilities;
        private readonly IGroup<ClientEntity> _shootingWeapon;
        private readonly IGroup<ClientEntity> _invisibilityAbilities;
        /// <summary>
        /// Rebuilt on each call from the local player's abilities and emptied in the finally block.
        /// </summary>
        private readonly HashSet<(CcgEntityId parent, int abilitySlot)> _parentWithAbilitySlot = new HashSet<(CcgEntityId, int)>();
        /// <summary>
        /// Scratch list handed to IterateOver, emptied in the finally block.
        /// </summary>
        private readonly List<ClientEntity> _reusableWeapons = new List<ClientEntity>();

        public ClientInvisibilityAbilityShootOnManualExitSystem(Contexts contexts)
        {
            _contexts = contexts;
            _invisibilityAbilities = contexts.client.GetGroup(ClientMatcher.AllOf(
                ClientMatcher.InvisibilityAbility,
                ClientMatcher.Parent));
            _shootingWeapon = contexts.client.GetGroup(ClientMatcher.AllOf(
                ClientMatcher.Weapon,
                ClientMatcher.ActivateByAbility,
                ClientMatcher.Shoot));
            _deactivatedAbilities = contexts.client.GetGroup(ClientMatcher.AllOf(
                ClientMatcher.InvisibilityAbility, 
                ClientMatcher.DeactivatedInThisFrame));
        }

        public void Execute()
        {
            // The second step runs after the first, so a Shoot set by it this frame is not cleared
            // by the first step in the same frame.
            DeactivateWeaponShooting();
            ActivateWeaponOfDeactivatedAbility();
        }

        private void DeactivateWeaponShooting()
        {
            if (_invisibilityAbilities.count == 0 || _shootingWeapon.count == 0)
            {
                return;
            }

            try
            {
                var localPlayerId = _contexts.client.localPlayer.Id;
                foreach (var ability in _invisibilityAbilities)
                {
                    if (ability.ControlledBy(_contexts, localPlayerId))
                    {
                        // The ability's slot is stored as a positive int.
                        _parentWithAbilitySlot.Add((ability.parent.Value, (int)ability.characterSlotNumber.value));
                    }
                }

                if (_parentWithAbilitySlot.Count == 0)
                {
                    return;
                }
                foreach (var weapon in _shootingWeapon.IterateOver(_reusableWeapons))
                {
                    // The weapon's slot is negated before lookup: an ability in slot 2 matches a
                    // weapon whose abilitySlot is -2, while a weapon with +2 gives -2 and is not
                    // matched.
                    var parentAbilitySlot = (weapon.parent.Value, -weapon.activateByAbility.abilitySlot);
                    if (_parentWithAbilitySlot.Contains(parentAbilitySlot))
                    {
                        // Clearing Shoot takes the weapon out of _shootingWeapon, the group being
                        // walked here.
                        weapon.isShoot = false;
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early return when no ability belongs to the
                // local player.
                _parentWithAbilitySlot.Clear();
                _reusableWeapons.Clear();
            }
        }

        private void ActivateWeaponOfDeactivatedAbility()
        {
            var localPlayerId = _contexts.client.localPlayer.Id;
            foreach (var deactivatedAbility in _deactivatedAbilities)
            {
                // Only a manual exit fires a shot; any other reason, such as Interrupted, is
                // skipped.
                if (deactivatedAbility.deactivatedInThisFrame.reason != Activation.DeactivationReason.Manual)
                {
                    continue;
                }
                
                if (deactivatedAbility.ControlledBy(_contexts, localPlayerId))
                {
                    var abilitySlotNumber = deactivatedAbility.characterSlotNumber.value;
                    ShootFromAbilityWeapon(deactivatedAbility, abilitySlotNumber);
                }
            }
        }

        private void ShootFromAbilityWeapon(ClientEntity ability, uint abilitySlotNumber)
        {
            // Among entities sharing the ability's parent, the first weapon whose absolute
            // abilitySlot equals this slot gets Shoot and the search stops; unlike in
            // DeactivateWeaponShooting, both -2 and 2 match slot 2.
            var parentEntities = _contexts.client.GetEntitiesWithParent(ability.parent.Value);
            foreach (var parentEntity in parentEntities)
            {
                if (!parentEntity.hasWeapon 
                    || !parentEntity.hasActivateByAbility 
                    || System.Math.Abs(parentEntity.activateByAbility.abilitySlot) != abilitySlotNumber)
                {
                    continue;
                }
                
                parentEntity.isShoot = true;
                return;
            }
        }
    }
}

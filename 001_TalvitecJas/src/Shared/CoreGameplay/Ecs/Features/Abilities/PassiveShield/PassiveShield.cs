/*
 * Value-type wrapper around a server passive shield entity. Create builds the shield as a child of
 * its character, makes it a damage absorber for that character, and seeds its health and
 * activation settings from the blueprint. Wrap only attaches an existing entity and checks
 * nothing.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield
{
    public readonly struct PassiveShield
    {
        private readonly ServerEntity _entity;

        public static PassiveShield Create(ServerContext context,
            ServerEntity parent,
            ClientEntity settingsHolder,
            IEntityIdentityFactory idFactory)
        {
            var entity = context.CreateWithParent(idFactory, parent);
            var settings = settingsHolder.passiveShieldActivationSettings;
            entity.isPassiveShield = true;
            // The shield absorbs damage aimed at the parent's identity, ordered by the
            // PassiveShield priority.
            entity.AddDamageAbsorber(parent.entityIdentity.value, DamageAbsorbersPriority.PassiveShield);
            entity.AddMaxHealth(settings.maxHitPoints);
            // Health starts at initialHitPoints, which may be lower than maxHitPoints.
            entity.AddHealth(settings.initialHitPoints);
            entity.AddPassiveShieldActivationSettings(settings.initialHitPoints, settings.maxHitPoints,
                settings.timeWithoutMove, settings.speedThreshold);
            // Replication is registered for the flag, the parent link, the absorber, both health
            // values and Active, so clients can follow the shield's state.
            entity.AddReplication<PassiveShieldComponent>();
            entity.AddReplication<ParentComponent>();
            entity.AddReplication<DamageAbsorberComponent>();
            entity.AddReplication<MaxHealthComponent>();
            entity.AddReplication<HealthComponent>();
            entity.AddReplication<ActiveComponent>();
            return Wrap(entity);
        }

        public static PassiveShield Wrap(ServerEntity entity)
        {
            return new PassiveShield(entity);
        }

        private PassiveShield(ServerEntity entity)
        {
            _entity = entity;
        }

        public uint CurrentHitPoints()
        {
            // A shield without Health counts as depleted; the activation system treats that as
            // zero hit points and keeps the shield inactive.
            if (!_entity.hasHealth)
            {
                return 0;
            }

            return _entity.health.value;
        }
    }
}

/*
 * Keeps at most one damage-over-time effect per source and final victim. Activation first follows
 * damage-absorber links from the hit entity to the entity that finally takes the damage, and
 * ignores that target if it is dead. If an effect for that source and victim already exists, its
 * lifetime is reset to the full duration. Otherwise a new child of the source is created that
 * ticks at the settings' interval, destroys itself after the duration, and replicates its owner
 * id.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.UniqueSourceDotEffect
{
    public class UniqueSourceDotEffectActivator : IDotEffectActivator
    {
        private readonly IEntityIdentityFactory _idFactory;

        public UniqueSourceDotEffectActivator(IEntityIdentityFactory idFactory)
        {
            _idFactory = idFactory;
        }

        public void ActivateDotEffect(Contexts contexts, CcgEntityId sourceId, CcgEntityId victimId, DotEffectSettings dotEffectSettings)
        {
            var serverContext = contexts.server;

            var victimEntity = serverContext.GetEntityWithEntityIdentity(victimId);
            // Example: an absorber whose defendId points at another entity moves the lookup to
            // that entity; the loop stops at the first entity without an absorber.
            while (victimEntity.hasDamageAbsorber)
            {
                victimEntity = serverContext.GetEntityWithEntityIdentity(victimEntity.damageAbsorber.defendId);
            }

            if (victimEntity.hasDead)
            {
                return;
            }

            var realVictimId = victimEntity.entityIdentity.value;

            var key = new UniqueSourceDotEffectKey(sourceId, realVictimId);
            var uniqueDotEffect = serverContext.GetEntityWithUniqueSourceDotEffect(key);

            // This branch only resets the destroy timer; it does not restart the tick or replace
            // the stored settings.
            if (uniqueDotEffect != null)
            {
                uniqueDotEffect.DestroyAfter(dotEffectSettings.Duration);
                return;
            }

            var sourceEntity = serverContext.GetEntityWithEntityIdentity(sourceId);

            uniqueDotEffect = serverContext.CreateWithParent(_idFactory, sourceEntity);
            uniqueDotEffect.AddUniqueSourceDotEffect(key);
            // The effect stores the victim id as passed in, while the key uses the resolved
            // victim.
            uniqueDotEffect.AddDotEffect(sourceId, victimId, dotEffectSettings);
            uniqueDotEffect.StartTick(dotEffectSettings.Tick);
            uniqueDotEffect.DestroyAfter(dotEffectSettings.Duration);
            uniqueDotEffect.AddReplication<OwnerIdComponent>();
        }
    }
}

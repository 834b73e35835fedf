/*
 * Finds or creates the single effect-state entity for a victim and damage kind. The lookup goes
 * through the victimId entity index and returns the first entity whose damage kind matches.
 * Otherwise it creates a new entity with System ownership, zero damage and stack, a Destroy delay
 * equal to duration, and public replication of its OwnerId and EffectState.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState
{
    public static class DotEffectStateUtilities
    {
        public static ServerEntity GetOrCreateEffectState(ServerContext context, CcgEntityId id, DamageKind damageKind, float duration, float timeToDestroy)
        {
            foreach (ServerEntity entity in context.GetEntitiesWithEffectState(id))
            {
                if (entity.effectState.damageKind == damageKind)
                {
                    return entity;
                }
            }

            // A new state starts with damage and stack at 0. Callers fill these in and adjust the
            // delays after the call.
            ServerEntity createEntity = context.CreateEntity();
            createEntity.AddOwnerId(CcgActorId.System);
            createEntity.AddEffectState(id, damageKind, duration, timeToDestroy, 0, 0);
            createEntity.AddDestroy(duration);
            createEntity.AddReplication<OwnerIdComponent>(ReplicationKind.Public);
            createEntity.AddReplication<EffectStateComponent>(ReplicationKind.Public);
            return createEntity;
        }
    }
}

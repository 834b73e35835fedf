/*
 * Copies a cooldown configured on a Unity object onto a MetaEntity's description components.
 * AddCooldown reads an optional description from the object's transform. If one is present, it
 * sends that description through a per-thread CooldownReplicationVisitor bound to the entity. The
 * Visit method chosen by the description's kind fills the matching component and registers it for
 * replication.
 */
using System;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns
{
    public static class CooldownUtils
    {
        public static void AddCooldown(this MetaEntity entity, Component cooldownProvider)
        {
            // The visitor is bound before the check, so it keeps the entity until the next
            // InstanceFor call on this thread even when no description is found.
            var visitor = CooldownReplicationVisitor.InstanceFor(entity);
            // When TryGet fails, nothing is added to the entity.
            if (cooldownProvider.transform.GetCooldown().TryGet(out var cooldownDescription))
            {
                cooldownDescription.Accept(visitor);
            }
        }
    }

    public static class CooldownReplicationVisitor
    {
        /// <summary>
        /// Per-thread cached instance. Unlike the activation visitor, its entity is never cleared.
        /// </summary>
        [ThreadStatic]
        private static CooldownReplicationVisitor<MetaEntity> _instance;

        public static CooldownReplicationVisitor<MetaEntity> InstanceFor(MetaEntity entity)
        {
            // Created lazily, then rebound on every call, so callers always get the same instance
            // on a given thread.
            var instance = _instance ?? (_instance = new CooldownReplicationVisitor<MetaEntity>());
            instance.entity = entity;
            return instance;
        }
    }

    /// <summary>
    /// Copies a description into the matching description component and registers it with the
    /// entity's initial data, which the server takes once with the blueprint.
    /// </summary>
    public class CooldownReplicationVisitor<TEntity> : ICooldownDescriptionVisitor<Unit>
        where TEntity:
        Entity,
        IReplicationEntity,
        ISimpleCooldownDescriptionEntity,
        IMultipleCooldownDescriptionEntity,
        IToggleCooldownDescriptionEntity
    {
        /// <summary>
        /// Bound by InstanceFor before Accept; every Visit method writes to it.
        /// </summary>
        public TEntity entity;

        public Unit Visit(SimpleCooldownDescription cooldown)
        {
            // GetOrAdd means repeated calls overwrite the existing component's values instead of
            // adding a second component.
            var description = entity.GetOrAdd<SimpleCooldownDescriptionComponent>();
            description.cooldownTime.value = cooldown.CooldownTime;
            entity.AddReplication<SimpleCooldownDescriptionComponent>(ReplicationKind.Init);
            return Unit.Instance;
        }

        public Unit Visit(MultipleCooldownDescription cooldown)
        {
            // All four description fields are copied one to one into the replicated fields.
            var description = entity.GetOrAdd<MultipleCooldownDescriptionComponent>();
            description.cooldownTime.value = cooldown.CooldownTime;
            description.stackSize.value = cooldown.StackSize;
            description.delay.value = cooldown.Delay;
            description.isSequential.value = cooldown.IsSequential;
            entity.AddReplication<MultipleCooldownDescriptionComponent>(ReplicationKind.Init);
            return Unit.Instance;
        }

        public Unit Visit(ToggleCooldownDescription cooldown)
        {
            var description = entity.GetOrAdd<ToggleCooldownDescriptionComponent>();
            description.cooldownTimeOnDisable.value = cooldown.CooldownTimeOnDisable;
            description.cooldownTimeOnEnable.value = cooldown.CooldownTimeOnEnable;
            entity.AddReplication<ToggleCooldownDescriptionComponent>(ReplicationKind.Init);
            return Unit.Instance;
        }
    }
}

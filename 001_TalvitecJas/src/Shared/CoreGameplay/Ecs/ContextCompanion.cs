/*
 * Extension helpers that create a child entity in a universal context, inheriting ownership, team
 * and AI brain from a parent. The first overload draws a fresh id from the identity factory and
 * delegates to the second, which builds the entity.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public static class ContextCompanion
    {
        public static TEntity CreateWithParent<TEntity>(
            this IUniversalContext<TEntity> context,
            IEntityIdentityFactory identityFactory,
            TEntity parent)
            where TEntity : class, Entitas.IEntity, IOwnerIdEntity, IParentEntity, IEntityIdentityEntity, ITeamEntity,
            IAiBrainEntity, IReplicationEntity
        {
            var entityId = identityFactory.Next();
            return CreateWithParent<TEntity>(context, entityId, parent);
        }

        public static TEntity CreateWithParent<TEntity>(
            this IUniversalContext<TEntity> context,
            CcgEntityId entityId,
            TEntity parent)
            where TEntity : class, Entitas.IEntity, IOwnerIdEntity, IParentEntity, IEntityIdentityEntity, ITeamEntity,
            IAiBrainEntity, IReplicationEntity
        {
            // The parent must already have owner id and identity components, since both are read
            // without a has-check; team and AI brain are copied only when present.
            var entity = context.CreateEntity();
            entity.AddEntityIdentity(entityId);
            entity.AddOwnerId(parent.ownerId.Value);
            entity.AddParent(parent.entityIdentity.value);
            if (parent.hasTeam)
            {
                entity.AddTeam(parent.team.value);
            }
            if (parent.hasAiBrain)
            {
                entity.AddAiBrain(parent.aiBrain.ownerId);
                // Only the AI brain is marked for replication here; the copied team is not.
                entity.AddReplication<AiBrainComponent>();
            }

            return entity;
        }
    }
}

/*
 * Server-side creator of animatable objects. The base class picks meta entities through Matcher
 * and calls CreateServerObject for each. That call builds a system-owned entity with a fresh
 * identity, the meta id and an animator controller, and marks both components for replication.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    /// <summary>
    /// Creates one replicated server entity for each meta AnimatableObject entity. Its animator
    /// state is set by AnimatableObjectCommand and replicated to the clients.
    /// </summary>
    public class AnimatableObjectServerSpawnSystem : MetaObjectServerSpawnSystemBase
    {
        public AnimatableObjectServerSpawnSystem(Contexts contexts, IEntityIdentityFactory identityFactory)
            : base(contexts, identityFactory)
        {
        }

        protected override IMatcher<MetaEntity> Matcher => MetaMatcher.AnimatableObject;

        protected override void CreateServerObject(MetaEntity metaEntity)
        {
            ServerEntity serverEntity = Contexts.server.CreateEntity();
            serverEntity.AddOwnerId(CcgActorId.System);
            // The identity comes from the factory, not from the meta entity, so clients find the
            // scene object again only through the id.
            serverEntity.AddEntityIdentity(IdentityFactory.Next());
            serverEntity.AddAnimatableObject(metaEntity.animatableObject.id);
            serverEntity.GetOrAdd<AnimatorStateViewControllerComponent>();
            // Public replication of the id lets every client find the matching scene object; the
            // controller below uses the default replication kind.
            serverEntity.AddReplication<AnimatableObjectComponent>(ReplicationKind.Public);
            serverEntity.AddReplication<AnimatorStateViewControllerComponent>();
        }
    }
}

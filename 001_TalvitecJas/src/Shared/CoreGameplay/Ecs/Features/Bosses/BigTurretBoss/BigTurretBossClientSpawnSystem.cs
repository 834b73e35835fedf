/*
 * Mirrors each replicated server boss into the client context. It reacts when a server entity
 * gains BigTurretBoss and skips any identity that already has a client entity. Otherwise it builds
 * a client entity from the replicated boss component, owner, identity, position, health and
 * invisibility, then attaches an AI controller created from the boss's AI asset name.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BigTurretBossClientSpawnSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;
        private readonly IAiBehaviourFactory _aiBehaviourFactory;

        public BigTurretBossClientSpawnSystem(
            Contexts contexts,
            IAiBehaviourFactory aiBehaviourFactory
        ) : base(contexts.server)
        {
            _contexts = contexts;
            _aiBehaviourFactory = aiBehaviourFactory;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.BigTurretBoss);
        }

        /// <summary>
        /// The entity can lose the component between being collected and Execute running, so it is
        /// checked again here.
        /// </summary>
        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasBigTurretBoss;
        }

        protected override void Execute(List<ServerEntity> newBosses)
        {
            foreach (var b in newBosses)
            {
                SpawnBoss(b);
            }
        }

        private void SpawnBoss(ServerEntity newBoss)
        {
            var entityId = newBoss.entityIdentity.value;
            var client = _contexts.client;

            // The lookup goes by the replicated identity. A repeated trigger for the same boss
            // finds the existing client entity and returns without building a second one.
            var boss = client.GetEntityWithEntityIdentity(entityId);

            if (boss != null)
            {
                return;
            }

            var bossComponent = newBoss.bigTurretBoss;
            boss = client.CreateEntity();
            bossComponent.CopyTo(boss);
            boss.AddOwnerId(newBoss.ownerId.Value);
            boss.AddEntityIdentity(newBoss.entityIdentity.value);
            // The view asset is chosen by the model asset name that the server copied from the
            // meta data.
            boss.AddAsset(bossComponent.modelAssetName.value, "boss", false);
            boss.AddPosition(newBoss.position.value);
            boss.AddHealth(newBoss.health.value);
            boss.AddMaxHealth(newBoss.maxHealth.value);
            boss.isPhysicalDamageAcceptor = true;
            boss.isInvisible = newBoss.isInvisible;
            boss.GetOrAdd<Animation.AnimatorStateViewControllerComponent>();
            boss.isRestrictOverrideAimPoint = true;
            
            // The controller is created last, so it is bound to the entity after all of its
            // components are in place.
            IAiController aiController = _aiBehaviourFactory.CreateController(bossComponent.aiAssetName.value, boss);
            boss.AddAiBehaviour(aiController);
        }
    }
}

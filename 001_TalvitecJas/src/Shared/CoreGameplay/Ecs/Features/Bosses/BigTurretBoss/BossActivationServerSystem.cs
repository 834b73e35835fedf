/*
 * On each tick during battle, activates bosses whose configured activation time has passed. The
 * group holds server bosses that have a meta reference but no BossActive, so a flagged boss leaves
 * the group and is never activated twice. The activation time comes from the meta entity, and the
 * flag is marked for replication so the client activation system reacts to it.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BossActivationServerSystem: IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _bosses;
        
        public BossActivationServerSystem(Contexts contexts)
        {
            _contexts = contexts;
            _bosses = contexts.server.GetGroup(
                    ServerMatcher.AllOf(
                        ServerMatcher.BigTurretBoss,
                        ServerMatcher.MetaRef)
                    .NoneOf(ServerMatcher.BossActive));
        }
        
        public void Execute()
        {
            // Game time must exist before it is read below; outside battle no boss is activated.
            if (!GameUtils.IsBattleState(_contexts) || !_contexts.server.gameEntity.hasGameTime)
            {
                return;
            }
            
            // The entities are copied to an array first, because setting isBossActive removes a
            // boss from the group during the loop.
            ServerEntity[] bossEntities = _bosses.GetEntities();
            float timeFromStart = _contexts.server.gameEntity.gameTime.timeFromStart.value;
            foreach (ServerEntity bossEntity in bossEntities)
            {
                MetaEntity bossMeta = _contexts.meta.GetEntityWithMetaId(bossEntity.metaRef.value);
                if (!bossMeta.hasBossActivationSettings)
                {
                    continue;
                }

                // With an activation time of 30, a game time of 29.9 waits and a game time of 30.0
                // activates.
                if (timeFromStart >= bossMeta.bossActivationSettings.activationTime.value)
                {
                    ActivateBoss(bossEntity);
                }
            }
        }
        
        private static void ActivateBoss(ServerEntity boss)
        {
            boss.isBossActive = true;
            boss.AddReplication<BossActiveComponent>();
        }
    }
}

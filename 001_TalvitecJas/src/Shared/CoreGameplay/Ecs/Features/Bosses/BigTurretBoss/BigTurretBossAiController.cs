/*
 * Drives the big turret boss behaviour tree from server state. After base initialisation it caches
 * the tree's "BossState" shared variable and the server entity with the same identity. Each update
 * then stops the AI once that entity is dead, or otherwise copies its boss-active flag into the
 * tree before running the base update.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using global::Services.ResourcesStorageService;
using BehaviorDesigner.Runtime;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BigTurretBossAiController : AiDefaultController
    {
        private const string BossStateParam = "BossState";
        private SharedInt _bossState;
        private ServerEntity _serverEntity;

        public override void InitializeAi(Contexts contexts, ClientEntity entity, BundleSnapshot customData, Maybe<IResourceHolder> resourceHolder)
        {
            base.InitializeAi(contexts, entity, customData, resourceHolder);

            // The cast assumes the tree defines BossState as a SharedInt.
            _bossState = (SharedInt)BehaviorTree.GetVariable(BossStateParam);
            // Looked up once and kept; this relies on the base call above having set Entity.
            _serverEntity = contexts.server.GetEntityWithEntityIdentity(Entity.entityIdentity.value);
        }

        public override void UpdateAi(float time)
        {
            // A dead boss skips both the flag copy and the base update.
            if (_serverEntity.hasDead)
            {
                DisableAi();

                return;
            }
            
            _bossState.SetValue(_serverEntity.isBossActive);

            base.UpdateAi(time);
        }
    }
}

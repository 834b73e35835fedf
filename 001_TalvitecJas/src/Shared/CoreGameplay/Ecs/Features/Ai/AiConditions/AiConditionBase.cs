/*
 * Abstract base for JAS behavior-tree conditions. On start it fetches the entity, its identity,
 * the contexts and custom data once from the IAiController on the same GameObject. Unlike the
 * action base it adds no local-player check and no init hook, so subclasses that need either must
 * do it themselves.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiConditions
{
    [TaskCategory("JAS")]
    public abstract class AiConditionBase : Conditional
    {
        private bool _ecsInitialized;
        protected Contexts contexts;
        protected CcgEntityId entityId;
        protected ClientEntity entity;
        protected BundleSnapshot customData;

        public override void OnStart()
        {
            base.OnStart();
            InitEcsFeatures();
        }

        private void InitEcsFeatures()
        {
            if (_ecsInitialized)
            {
                return;
            }

            var aiController = transform.GetComponent<IAiController>();
            entity = aiController.Entity;
            contexts = aiController.Contexts;
            entityId = entity.entityIdentity.value;
            customData = aiController.CustomData;
            _ecsInitialized = true;
        }
    }
}

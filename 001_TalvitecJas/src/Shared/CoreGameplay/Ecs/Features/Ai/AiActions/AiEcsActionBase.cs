/*
 * Abstract base for JAS behavior-tree actions. On start it takes the entity, contexts and custom
 * data once from the IAiController on the same GameObject. Each update then runs the subclass
 * logic only while a local player exists, and fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
    [TaskCategory("JAS")]
    public abstract class AiEcsActionBase : Action
    {
        private bool _ecsInitialized;
        protected Contexts contexts;
        protected ClientEntity entity;
        protected BundleSnapshot customData;
        protected abstract TaskStatus OnEcsActionUpdate();

        public override void OnStart()
        {
            base.OnStart();
            InitEcsFeatures();
        }
        
        public override TaskStatus OnUpdate()
        {
            if (contexts.client.hasLocalPlayer)
            {
                return OnEcsActionUpdate();
            }

            return TaskStatus.Failure;
        }

        /// <summary>
        /// Hook run once, right after the fields are filled, so overrides may already use contexts
        /// and entity.
        /// </summary>
        protected virtual void OnInit()
        {
            
        }

        private void InitEcsFeatures()
        {
            if (_ecsInitialized)
            {
                return;
            }

            // Requires an IAiController component on this same GameObject.
            var aiController = transform.GetComponent<IAiController>();
            entity = aiController.Entity;
            contexts = aiController.Contexts;
            customData = aiController.CustomData;
            _ecsInitialized = true;
            OnInit();
        }
    }
}

/*
 * Base MonoBehaviour controller that binds a BehaviorTree to an ECS entity and runs it only when
 * ticked from outside. InitializeAi stores the contexts, entity, custom data and resource holder
 * and reconfigures the tree. EnableAi restarts the tree only when switching from disabled to
 * enabled, and UpdateAi ticks it once through BehaviorManager.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [RequireComponent(typeof(BehaviorTree))]
    public class AiDefaultController : MonoBehaviour, IAiController
    {
        private bool _enabled;

        protected BehaviorTree BehaviorTree { get; private set; }

        public ClientEntity Entity { get; private set; }

        public Contexts Contexts { get; private set; }

        public BundleSnapshot CustomData { get; private set; }

        public Maybe<IResourceHolder> ResourceHolder { get; private set; }

        public bool IsEnabled => _enabled;

        public virtual void InitializeAi(
            Contexts contexts,
            ClientEntity entity,
            BundleSnapshot customData,
            Maybe<IResourceHolder> resourceHolder)
        {
            ResourceHolder = resourceHolder;
            // Throws if the required BehaviorTree component is missing. InitializeAi must run
            // before EnableAi or UpdateAi touch the tree.
            BehaviorTree = Ensure.NotNull(GetComponent<BehaviorTree>(), nameof(BehaviorTree));
            SwitchBehaviourToManualUpdates();

            Contexts = contexts;
            Entity = entity;
            CustomData = customData;
        }

        public void EnableAi()
        {
            // The restart happens only on a switch from disabled to enabled, so repeated EnableAi
            // calls in later frames do not reset the tree.
            if (_enabled)
            {
                return;
            }

            _enabled = true;
            if (BehaviorManager.instance != null)
            {
                BehaviorManager.instance.RestartBehavior(BehaviorTree);
            }
        }

        public void DisableAi()
        {
            _enabled = false;
        }

        public virtual void UpdateAi(float time)
        {
            BehaviorManager.instance.Tick(BehaviorTree);
        }

        /// <summary>
        /// Turns off automatic start, restart, pause, value reset and async load, sets the status
        /// to Running and leaves the component enabled. The tree then advances only through the
        /// Tick in UpdateAi.
        /// </summary>
        private void SwitchBehaviourToManualUpdates()
        { 
            BehaviorTree.EnableBehavior();
            BehaviorTree.DisableBehavior();
            
            BehaviorTree.StartWhenEnabled = false;
            BehaviorTree.AsynchronousLoad = false;
            BehaviorTree.PauseWhenDisabled = false;
            BehaviorTree.RestartWhenComplete = false;
            BehaviorTree.ResetValuesOnRestart = false;
            BehaviorTree.LogTaskChanges = false;
            BehaviorTree.ExecutionStatus = TaskStatus.Running;
            BehaviorTree.enabled = true;
        }
    }
}

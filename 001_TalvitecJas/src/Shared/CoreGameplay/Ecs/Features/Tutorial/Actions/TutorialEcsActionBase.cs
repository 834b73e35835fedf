/*
 * Base class for tutorial behavior tree actions. On start it takes the ECS contexts from the
 * TutorialBehaviourController on the same GameObject, so OnUpdate in derived classes can use the
 * contexts field.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    public abstract class TutorialEcsActionBase : Action
    {
        private bool _ecsInitialized;
        protected Contexts contexts;

        /// <summary>
        /// A derived class that overrides OnStart must call base.OnStart, as
        /// TutorialDetectPlayerReachPointAction does, or contexts stays null.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            InitEcsFeatures();
        }

        private void InitEcsFeatures()
        {
            // After the first lookup, later starts of the same task instance keep the contexts
            // they already read.
            if (_ecsInitialized)
            {
                return;
            }

            var tutorialBehaviourController = transform.GetComponent<TutorialBehaviourController>();
            contexts = tutorialBehaviourController.contexts;
            _ecsInitialized = true;
        }
    }
}

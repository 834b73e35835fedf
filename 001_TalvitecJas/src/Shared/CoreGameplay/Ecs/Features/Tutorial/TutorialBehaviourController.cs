/*
 * Scene sub-view that connects the tutorial behavior tree to the ECS. Embed stores the contexts
 * that tree actions read, enables the tree and installs a tutorial HUD controller. Detach disables
 * the tree.
 */
using BehaviorDesigner.Runtime;
using Talvitec.Jas.Client.UI.CoreTutorial;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial
{
    public sealed class TutorialBehaviourController : MonoBehaviour, ISceneSubView
    {
        public Contexts contexts;
        
        [SerializeField]
        private Behavior _behavior;

        public void Embed(Contexts context)
        {
            // The contexts are assigned before the tree is enabled, so actions that start
            // afterwards find the field already set.
            contexts = context;
            _behavior.EnableBehavior();

            contexts.serviceLocator.ReplaceHudElementsController(new TutorialHudController(contexts));
        }

        public void Detach()
        {
            _behavior.DisableBehavior();
        }
    }
}

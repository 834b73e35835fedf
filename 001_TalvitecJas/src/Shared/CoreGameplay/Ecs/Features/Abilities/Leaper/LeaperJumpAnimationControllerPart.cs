/*
 * Maps the leaper's move behaviour kind to an animator integer each tick. The values are 1 on
 * entering LeaperAim, 2 on entering LeaperJump, and 3 when a jump ends or a started ability leaves
 * both states. The value returns to 0 once resetTime seconds have passed after 3. Ground snapping
 * on the mech animator part is forced off from the start of aiming until the end step. Embedding
 * registers a process entity with this part as handler, and detaching removes the process.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public class LeaperJumpAnimationControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.LeaperJumpAnimationControllerPart");

        public string animationParam;
        public Animator animator;
        /// <summary>
        /// With the default of 2, the parameter returns to 0 two seconds after the end value 3 is
        /// set.
        /// </summary>
        public float resetTime = 2;

        private ClientEntity _clientEntity;
        private int _animationParamId;
        private bool _wasAim;
        private bool _wasJump;
        private ClientEntity _processEntity;
        private float _resetTime;
        
        private MechAnimatorViewControllerPart _mechAnimatorViewControllerPart;
        private bool _abilityStarted;
        
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _clientEntity = entity;
            _processEntity = contexts.client.CreateEntity();
            _processEntity.AddProcess(ProcessName, this);
            _animationParamId = Animator.StringToHash(animationParam);
            _mechAnimatorViewControllerPart = GetComponent<MechAnimatorViewControllerPart>();
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            _clientEntity = null;
            _processEntity.RemoveProcess();
        }
        
        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            bool isAim = false;
            bool isJump = false;
            if (_clientEntity.hasPhysicsMoveBehaviour)
            {
                var physicsMoveBehaviour = _clientEntity.physicsMoveBehaviour;
                isAim = physicsMoveBehaviour.behaviourKind == PhysicsMoveBehaviourKind.LeaperAim;
                isJump = physicsMoveBehaviour.behaviourKind == PhysicsMoveBehaviourKind.LeaperJump;
            }

            // The branches are exclusive and checked in this order, so entering aim wins over
            // entering jump on the same tick.
            if (isAim && !_wasAim)
            {
                _mechAnimatorViewControllerPart.SetForceDisableSnap(true);
                animator.SetInteger(_animationParamId, 1);
                _abilityStarted = true;
            }
            else if (isJump && !_wasJump)
            {
                _abilityStarted = true;
                animator.SetInteger(_animationParamId, 2);
            }
            else if ((!isJump && _wasJump) || (_abilityStarted && !isJump && !isAim))
            {
                _mechAnimatorViewControllerPart.SetForceDisableSnap(false);
                animator.SetInteger(_animationParamId, 3);
                _resetTime = resetTime;
                _abilityStarted = false;
            }

            // Counts down only after an end step. For example, 2 s at 0.02 s ticks sets 0 on the
            // hundredth tick.
            if (_resetTime > 0)
            {
                _resetTime -= deltaTime;
                if (_resetTime <= 0)
                {
                    animator.SetInteger(_animationParamId, 0);
                }
            }
            
            // The previous kinds are saved every tick so each transition fires only once.
            _wasAim = isAim;
            _wasJump = isJump;
            return ProcessState.Continue;
        }
    }
}

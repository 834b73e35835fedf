/*
 * Drives jump visuals for a character view. Each tick it fires an animator trigger when the
 * character's physics move behaviour switches to Jump, and turns four groups of child particle
 * systems (up, forward, left, right) on or off from the airborne state, velocity and the change in
 * body yaw. EmbedToEntity caches the entity, registers this part as the handler of a new process
 * entity, and collects and silences the particle systems. Handle then runs the trigger check and
 * the effects update. DetachFromEntity drops the entity and removes the process. The effects
 * update compares the current yaw with the yaw saved at the end of the previous tick.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump
{
    public class JumpAbilityAnimationControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        /// <summary>
        /// Minimum forward speed in the tower's local space (local z) before the forward effect
        /// shows.
        /// </summary>
        private const float ForwardBorder = 2f;
        /// <summary>
        /// Rotation progress must pass +0.5 or -0.5 to show the left or right effect. At
        /// RotationProgressSpeed 4, steady turning from zero takes 0.125 s to get there.
        /// </summary>
        private const float RotateBorder = 0.5f;
        /// <summary>
        /// A yaw change of 0.1 degrees or less in one tick counts as no turn.
        /// </summary>
        private const float DeltaYBorder = 0.1f;
        /// <summary>
        /// Units per second at which _rotationProgress moves toward -1, 0 or 1.
        /// </summary>
        private const float RotationProgressSpeed = 4f;
        
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.JumpAbilityAnimationControllerPart");

        public string animationParam;
        public Animator animator;
        
        public GameObject upAbilityFx;
        public GameObject forwardAbilityFx;
        public GameObject leftAbilityFx;
        public GameObject rightAbilityFx;

        private ClientEntity _clientEntity;
        private int _animationParamId;
        private bool _wasJump;
        /// <summary>
        /// Separate entity that carries this part's process. It is created on embed, and its
        /// process is removed on detach.
        /// </summary>
        private ClientEntity _processEntity;
        private float _resetTime;
        
        private bool _abilityStarted;
        private Vector3 _velocity;
        private Transform _myTransform;
        /// <summary>
        /// Local Y Euler angle saved at the end of the previous effects update, used to get this
        /// tick's yaw change.
        /// </summary>
        private float _lastBodyRotationY;
        /// <summary>
        /// Smoothed turn direction in [-1, 1]. It goes positive while yaw increases, negative while
        /// yaw decreases, and eases back to 0 once yaw stops changing.
        /// </summary>
        private float _rotationProgress;

        private ParticleSystem[] _upFxParticleSystems;
        private ParticleSystem[] _forwardFxParticleSystems;
        private ParticleSystem[] _leftFxParticleSystems;
        private ParticleSystem[] _rightFxParticleSystems;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _clientEntity = entity;
            // Each embed creates a new entity, so every attached view gets its own process with
            // this part as handler.
            _processEntity = contexts.client.CreateEntity();
            _processEntity.AddProcess(ProcessName, this);
            _animationParamId = Animator.StringToHash(animationParam);
            
            _myTransform = transform;
            // Seeds the previous yaw so the first tick sees no turn.
            _lastBodyRotationY = _myTransform.localEulerAngles.y;

            // Each effect root must be assigned, because the fill step calls SetActive on it.
            FillParticleSystems(upAbilityFx, out _upFxParticleSystems);
            FillParticleSystems(forwardAbilityFx, out _forwardFxParticleSystems);
            FillParticleSystems(leftAbilityFx, out _leftFxParticleSystems);
            FillParticleSystems(rightAbilityFx, out _rightFxParticleSystems);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            _clientEntity = null;
            // _clientEntity is null from here on, so Handle must not run for this part after the
            // process is removed.
            _processEntity.RemoveProcess();
        }

        /// <summary>
        /// Always returns Continue, so the process lasts until DetachFromEntity removes it. The
        /// trigger check runs before the effects.
        /// </summary>
        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            UpdateJumpState();
            UpdateJumpFx(deltaTime);
            return ProcessState.Continue;
        }
        
        private void UpdateJumpFx(float deltaTime)
        {
            // The order matters. PreFxUpdate refreshes the velocity and rotation progress that the
            // four updates read, and PostFxUpdate stores the yaw only after they have used it.
            PreFxUpdate(deltaTime);

            UpdateUpFx();
            UpdateForwardFx();
            UpdateLeftFx();
            UpdateRightFx();

            PostFxUpdate();
        }

        private void PreFxUpdate(float deltaTime)
        {
            // A missing velocity counts as standing still, which keeps the forward effect off.
            _velocity = _clientEntity.hasVelocity ? _clientEntity.velocity.value : Vector3.zero;

            var bodyRotationDeltaY = _myTransform.localEulerAngles.y - _lastBodyRotationY;
            var deltaRotationSign = 0f;
            // Example: yaw goes from 10 to 12 in one tick. The delta of 2 exceeds 0.1, so the sign
            // is +1 and progress moves from 0 toward 1 by deltaTime*4.
            if (Mathf.Abs(bodyRotationDeltaY) > DeltaYBorder)
            {
                deltaRotationSign = Mathf.Sign(bodyRotationDeltaY);
            }

            _rotationProgress = Mathf.MoveTowards(_rotationProgress, deltaRotationSign, deltaTime * RotationProgressSpeed);
        }

        private void PostFxUpdate()
        {
            _lastBodyRotationY = _myTransform.localEulerAngles.y;
        }
        
        private void UpdateUpFx()
        {
            // The up effect emits on every tick the entity lacks the grounded component, whatever
            // move behaviour is active.
            var isJumpUp = !_clientEntity.hasGrounded;
            UpdateParticleSystemState(_upFxParticleSystems, isJumpUp);
        }

        private void UpdateForwardFx()
        {
            // Without a tower component the forward effect keeps whatever state it had last.
            if (!_clientEntity.hasTower)
            {
                return;
            }
            
            var localVelocity = _clientEntity.tower.transform.InverseTransformVectorWithLength(_velocity);
            // Needs both conditions: no grounded component, and a local z speed above 2.
            var isJumpForward = !_clientEntity.hasGrounded && localVelocity.z > ForwardBorder;

            UpdateParticleSystemState(_forwardFxParticleSystems, isJumpForward);
        }

        private void UpdateLeftFx()
        {
            // Left needs progress above 0.5 and right needs progress below -0.5. Both stay off
            // while grounded.
            var isJumpLeft = !_clientEntity.hasGrounded && _rotationProgress > RotateBorder;
            UpdateParticleSystemState(_leftFxParticleSystems, isJumpLeft);
        }

        private void UpdateRightFx()
        {
            var isJumpRight = !_clientEntity.hasGrounded && _rotationProgress < -RotateBorder;
            UpdateParticleSystemState(_rightFxParticleSystems, isJumpRight);
        }

        private void UpdateJumpState()
        {
            var isJump = false;
            if (_clientEntity.hasPhysicsMoveBehaviour)
            {
                isJump = _clientEntity.physicsMoveBehaviour.behaviourKind == PhysicsMoveBehaviourKind.Jump;
            }

            // Fires only on the tick the behaviour becomes Jump, so one jump triggers the animator
            // once. _wasJump must be updated every tick for this edge check to work.
            if (isJump && !_wasJump)
            {
                animator.SetTrigger(_animationParamId);
            }

            _wasJump = isJump;
        }

        /// <summary>
        /// Emission is set every tick, but Play is called only while emitting. Turning emission off
        /// lets live particles finish rather than clearing them.
        /// </summary>
        private static void UpdateParticleSystemState(ParticleSystem[] particleSystems, bool isEmission)
        {
            SetEmissionParticleSystems(particleSystems, isEmission);

            if (!isEmission)
            {
                return;
            }
            
            PlayParticleSystems(particleSystems);
        }

        private static void FillParticleSystems(GameObject parentGo, out ParticleSystem[] particleSystems)
        {
            // Activates the root so its children are found and can play later. It then stops,
            // clears and disables emission on each child, so nothing shows until a jump turns it
            // on.
            parentGo.SetActive(true);
            particleSystems = parentGo.GetComponentsInChildren<ParticleSystem>();

            foreach (var particleSystem in particleSystems)
            {
                particleSystem.Stop();
            }
            
            ResetParticleSystems(particleSystems);
            SetEmissionParticleSystems(particleSystems, false);
        }

        private static void ResetParticleSystems(ParticleSystem[] particleSystems)
        {
            foreach (var particleSystem in particleSystems)
            {
                particleSystem.Clear();
            }
        }

        private static void SetEmissionParticleSystems(ParticleSystem[] particleSystems, bool state)
        {
            foreach (var particleSystem in particleSystems)
            {
                var emission = particleSystem.emission;
                emission.enabled = state;
            }
        }

        private static void PlayParticleSystems(ParticleSystem[] particleSystems)
        {
            foreach (var particleSystem in particleSystems)
            {
                particleSystem.Play();
            }
        }
    }
}

/*
 * Drives a weapon's view animations as a small state machine run from the entity's process.
 * EmbedToEntity registers this component as the entity's process, then builds the idle, shooting
 * and optional reload states; the long-shot state is chosen when no single shot clip is set. Each
 * Handle call passes the frame time to the current state. SetState, part of the machine interface,
 * ends the old state before beginning the new one. During the end of a battle every clip is
 * stopped and no state runs.
 */
using System;
using Entitas;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.WeaponAnimations
{
    [DisallowMultipleComponent]
    public class WeaponAnimationV2 : MonoBehaviour, IViewControllerPart, IProcessHandler, IWeaponAnimationStateMachine
    {
        [SerializeField] private Animation animationComponent;

        [Header("Idle")]
        [SerializeField]
        private AnimationClip idleAnimation;

        [Header("Single shot")]
        [SerializeField]
        private AnimationClip singleShotAnimation;
        [SerializeField]
        private bool canBreakAnimation;

        [Header("Long shot")]
        [SerializeField]
        private AnimationClip beginShotAnimation;
        [SerializeField]
        private bool playBeginOnPreWarm;
        [SerializeField]
        private AnimationClip loopShotAnimation;
        [SerializeField]
        private AnimationClip maxLoopShotAnimation;
        [SerializeField]
        private AnimationClip endShotAnimation;
        /// <summary>
        /// Upper bound of the random start offset, in clip seconds, passed to both shooting state
        /// types.
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private float shotRandomOffset = 0.2f;
        /// <summary>
        /// Read only by the single shot state; the long shot state always derives its speed from
        /// the shooting settings.
        /// </summary>
        [SerializeField]
        private bool syncShotAnimationWithShootingSpeed = true;

        [Header("Reload")]
        [SerializeField]
        private AnimationClip reloadAnimationClip;
        [SerializeField]
        private bool isReloadingLoop;


        private ClientEntity _weapon;
        private BaseWeaponAnimationState _currentState;

        private IdleWeaponAnimationState _idleWeaponAnimationState;
        private BaseWeaponAnimationState _shootWeaponAnimationState;
        private ReloadWeaponAnimationState _reloadWeaponAnimationState;
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.WeaponAnimationV2");

        /// <summary>
        /// _weapon must be set before Init, because the state constructors read the weapon's
        /// balance component.
        /// </summary>
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddProcess(ProcessName, this);
            _weapon = entity;
            Init();
        }

        /// <summary>
        /// Removes the process from the entity; the cached weapon and states are kept.
        /// </summary>
        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveProcess();
        }

        private void Init()
        {
            _idleWeaponAnimationState =
                new IdleWeaponAnimationState(this, _weapon, animationComponent, idleAnimation, playBeginOnPreWarm);
            // A single shot clip wins. The long-shot state is built only when that clip is null,
            // and it then requires loopShotAnimation.
            _shootWeaponAnimationState = singleShotAnimation == null
                ? new LongShotWeaponAnimationState(this
                    ,   _weapon
                    ,   animationComponent
                    ,   beginShotAnimation
                    ,   endShotAnimation
                    ,   loopShotAnimation
                    ,   maxLoopShotAnimation
                    ,   shotRandomOffset
                    ,   playBeginOnPreWarm)
                : new SingleShotWeaponAnimationState(this
                    , _weapon
                    , animationComponent
                    , singleShotAnimation
                    , syncShotAnimationWithShootingSpeed
                    , shotRandomOffset
                    , canBreakAnimation);

            // Reload transitions exist only when a reload clip is assigned.
            if (reloadAnimationClip != null)
            {
                _reloadWeaponAnimationState =
                    new ReloadWeaponAnimationState(this, _weapon, animationComponent, reloadAnimationClip, isReloadingLoop);

                _idleWeaponAnimationState.AddTransitionState(_reloadWeaponAnimationState);
                _shootWeaponAnimationState.AddTransitionState(_reloadWeaponAnimationState);
                _reloadWeaponAnimationState.AddTransitionState(_idleWeaponAnimationState);
                _reloadWeaponAnimationState.AddTransitionState(_shootWeaponAnimationState);
            }

            _idleWeaponAnimationState.AddTransitionState(_shootWeaponAnimationState);
            // Idle can transition to itself.
            _idleWeaponAnimationState.AddTransitionState(_idleWeaponAnimationState);
            _shootWeaponAnimationState.AddTransitionState(_idleWeaponAnimationState);
            // With no previous state, SetState skips OnStateEnd and simply begins idle.
            SetState(_idleWeaponAnimationState);
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            // Nothing runs until EmbedToEntity has stored the weapon.
            if (_weapon == null)
            {
                return ProcessState.Continue;
            }

            var gameEntity = contexts.server.gameEntity;
            // At EndBattle all clips stop each frame, and the current state is not updated.
            if(gameEntity.hasGameState && gameEntity.gameState.state == Shared.CoreGameplay.Ecs.Features.Game.GameStates.EndBattle)
            {
                animationComponent.Stop();
                return ProcessState.Continue;
            }

            if (_currentState == null)
            {
                Debug.LogError("NULL state in WeaponAnimationV2 object " + gameObject.name);
                // A missing state is logged and reported as Terminate instead of Continue.
                return ProcessState.Terminate;
            }

            _currentState.Update(deltaTime);

            return ProcessState.Continue;
        }

        public void SetState(BaseWeaponAnimationState weaponAnimationState)
        {
            // The old state ends before the new one begins, so passing the current state again
            // ends it and then restarts it.
            _currentState?.OnStateEnd();
            
            _currentState = weaponAnimationState;
            _currentState.OnStateBegin();
        }
    }
}

/*
 * Drives a character's shield animation and effects from the invulnerable flag of the matching
 * server entity. EmbedToEntity must run first: it finds the server entity, caches the animator
 * parameter hash and the shield materials, and registers this object as a process on a new client
 * entity so that Handle is called every tick. Handle moves the shield fade forward on every tick.
 * It changes the animator and the shield state only when the flag has changed since the last tick.
 * Going to invulnerable fades the shield in; leaving it fades the shield out and plays explosion
 * particles after a delay.
 */
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public class BrawlerAnimationControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        /// <summary>
        /// Shader property name of the alpha value written into each shield material.
        /// </summary>
        private const string Alpha = "_Alpha";
        /// <summary>
        /// Seconds between the start of the shield fade-out and the start of the explosion
        /// particles.
        /// </summary>
        private const float DelayToExplosion = 1f;

        [Header("Animation")]
        [SerializeField]
        private string animationParam;
        [SerializeField]
        private Animator animator;

        [Header("Ability VFX")]
        [SerializeField]
        private GameObject shieldObject;
        [SerializeField]
        private ParticleSystem[] shieldParticles;
        [SerializeField]
        private Renderer[] shieldRenderers;
        /// <summary>
        /// Filled in EmbedToEntity from Renderer.material, which gives each renderer its own
        /// material instance, so alpha changes affect only this character.
        /// </summary>
        private Material[] _shieldMaterials;
        
        [SerializeField]
        private GameObject explosionObject;
        [SerializeField]
        private ParticleSystem[] explosionParticles;
        
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.BrawlerAnimationControllerPart");
        
        private Contexts _contexts;

        private ServerEntity _serverEntity;
        private ClientEntity _processEntity;

        private int _animationParamId;
        /// <summary>
        /// The property id is cached once so SetFloat does not hash the name on each tick.
        /// </summary>
        private readonly int _materialAlphaIndex = Shader.PropertyToID(Alpha);
        
        private ServerEntity _abilityServerEntity;

        /// <summary>
        /// Starts as false, so an entity that is already invulnerable on the first tick is treated
        /// as a change and shows the shield.
        /// </summary>
        private bool _lastInvulnerable;

        private bool _isShieldShowing;
        private bool _isShieldHiding;

        /// <summary>
        /// Moves by at most deltaTime per tick, so a full fade between 0 and 1 takes about one
        /// second.
        /// </summary>
        private float _shieldAlpha;
        /// <summary>
        /// Counts down while above zero; zero means no explosion is waiting.
        /// </summary>
        private float _delayToExplosion;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            var entityId = entity.entityIdentity.value;
            _serverEntity = contexts.server.GetEntityWithEntityIdentity(entityId);
            _animationParamId = Animator.StringToHash(animationParam);
            
            // This separate client entity only carries the process component, which is how Handle
            // gets called each tick.
            _processEntity = _contexts.client.CreateEntity();
            _processEntity.AddProcess(ProcessName, this);
            
            _shieldMaterials = new Material[shieldRenderers.Length];
            for (var i = 0; i < shieldRenderers.Length; i++)
            {
                _shieldMaterials[i] = shieldRenderers[i].material;
            }
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            // Removing the process stops Handle from being called. The null check covers a part
            // that was never embedded.
            _processEntity?.RemoveProcess();
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            var inInvulnerable = _serverEntity.isInvulnerable;
            
            // Both fades advance on every tick, even when the flag has not changed, so an ongoing
            // fade finishes without further events.
            UpdateShieldShowing(deltaTime);
            UpdateShieldHiding(deltaTime);

            // Reacts only to edges of the flag; a steady state leaves the animator and the shield
            // as they are.
            if (inInvulnerable == _lastInvulnerable)
            {
                return ProcessState.Continue;
            }
            
            UpdateAnimator(inInvulnerable);
            UpdateShieldState(inInvulnerable);

            // Updated only after UpdateShieldState, because that method compares the new flag
            // against this previous value.
            _lastInvulnerable = inInvulnerable;
            
            return ProcessState.Continue;
        }

        private void UpdateAnimator(bool state)
        {
            animator.SetBool(_animationParamId, state);
        }
        
        private void UpdateShieldState(bool state)
        {
            // Off to on starts the shield fade-in, and on to off starts the explosion. A repeated
            // value in the same direction does nothing.
            if (!_lastInvulnerable)
            {
                if (state)
                {
                    StartShieldShowing();
                }
            }
            else
            {
                if (!state)
                {
                    StartExplosion();
                }
            }
        }

        private void StartExplosion()
        {
            // Starts the delay, cancels any fade-in still running and starts the fade-out from the
            // current alpha.
            _delayToExplosion = DelayToExplosion;
            
            _isShieldShowing = false;
            _isShieldHiding = true;
            
            explosionObject.SetActive(true);
            
            // With false only emission is turned off, so shield particles already alive finish on
            // their own.
            UpdateParticleSystemState(false, shieldParticles);
        }

        private void StartShieldShowing()
        {
            _isShieldShowing = true;
            _isShieldHiding = false;
            
            // Resetting the delay to 0 cancels an explosion that has not started yet, if
            // invulnerability returns within the delay.
            _shieldAlpha = 0f;
            _delayToExplosion = 0f;

            shieldObject.SetActive(true);
            
            UpdateParticleSystemState(true, shieldParticles);
            UpdateParticleSystemState(false, explosionParticles);
            
            // A step of 0 moves nothing, so this just writes alpha 0 into every material before
            // the fade-in starts.
            UpdateShieldAlpha(0f, 1f);
        }

        private void UpdateShieldHiding(float deltaTime)
        {
            // The countdown runs even when no fade-out is active. With 0.25-second ticks, the
            // fourth tick brings 1.0 to 0 and starts the explosion particles.
            if (_delayToExplosion > 0f)
            {
                _delayToExplosion -= deltaTime;
                if (_delayToExplosion <= 0f)
                {
                    UpdateParticleSystemState(true, explosionParticles);
                }
            }

            if (!_isShieldHiding)
            {
                return;
            }

            // Fades toward zero; the shield object is turned off only once alpha has reached
            // exactly 0.
            UpdateShieldAlpha(deltaTime, 0f);
            
            if (_shieldAlpha > 0f)
            {
                return;
            }

            _isShieldHiding = false;
            
            shieldObject.SetActive(false);
        }

        private void UpdateShieldShowing(float deltaTime)
        {
            if (!_isShieldShowing)
            {
                return;
            }
            
            UpdateShieldAlpha(deltaTime, 1f);
            
            // MoveTowards stops exactly at the target, so alpha reaches 1 and ends the fade-in
            // instead of overshooting.
            if (_shieldAlpha < 1f)
            {
                return;
            }

            _isShieldShowing = false;
        }

        private void UpdateShieldAlpha(float deltaTime, float targetAlpha)
        {
            _shieldAlpha = Mathf.MoveTowards(_shieldAlpha, targetAlpha, deltaTime);
            foreach (var material in _shieldMaterials)
            {
                material.SetFloat(_materialAlphaIndex, _shieldAlpha);
            }
        }

        /// <summary>
        /// False only stops emission. True turns emission on and also calls Play, so stopped
        /// systems start again.
        /// </summary>
        private static void UpdateParticleSystemState(bool isEmission, ParticleSystem[] particleSystems)
        {
            SetEmissionParticleSystems(isEmission, particleSystems);
            if (!isEmission)
            {
                return;
            }
            PlayParticleSystems(particleSystems);
        }
        
        private static void SetEmissionParticleSystems(bool state, ParticleSystem[] particleSystems)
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

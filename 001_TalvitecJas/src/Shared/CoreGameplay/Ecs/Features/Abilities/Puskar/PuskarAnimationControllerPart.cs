/*
 * Drives the Puskar look of a character view from the server ability's active flag. EmbedToEntity
 * caches animator ids, chooses one of the self, ally or enemy VFX objects according to how the
 * ability owner relates to the local player, and creates a process entity whose Handle runs every
 * tick. Handle first searches for the server ability entity among the character's children and
 * does nothing until it is found. After that it blends the animator layer, grows or shrinks the
 * chosen VFX along a curve and sends start or finish sounds. _lastActive is updated last, so these
 * steps can detect the frame on which the state changed.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.CoreGameplay.UI;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class PuskarAnimationControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.PuskarAnimationControllerPart");

        [SerializeField] private string layerName;
        [SerializeField] private string animationParam;
        [SerializeField] private Animator animator;

        /// <summary>
        /// Rate per second at which the animator weight moves toward its target; at 2, a full blend
        /// from 0 to 1 takes 0.5 s.
        /// </summary>
        [SerializeField] private float speed = 2f;
        
        /// <summary>
        /// The curves map VFX progress (0 to 1) to uniform scale; the speeds are progress per
        /// second, so 1 means a one-second show or hide.
        /// </summary>
        [SerializeField] private AnimationCurve showCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        [SerializeField] private float showSpeed = 1f;

        [SerializeField] private AnimationCurve hideCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        [SerializeField] private float hideSpeed = 1f;
        [Header("Visualization")]
        [SerializeField] private GameObject selfVfx;
        [SerializeField] private GameObject allyVfx;
        [SerializeField] private GameObject enemyVfx;

        private Contexts _contexts;
        private ClientEntity _clientEntity;
        private CcgEntityId _characterId;
        private ClientEntity _processEntity;
        private ServerEntity _abilityEntity;
        
        private GameObject _currentVfx;
        private Transform _currentVfxTransform;
        private float _progressVfx;
        private ParticleSystem[] _particleSystems;

        private int _animationParamId;
        private int _layerIndex;
        private ClientEntity _weaponEntity;
        private bool _init;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _clientEntity = entity;
            _characterId = entity.entityIdentity.value;
            
            _animationParamId = Animator.StringToHash(animationParam);
            _layerIndex = animator.GetLayerIndex(layerName);

            // A separate process entity calls Handle every tick until DetachFromEntity removes it.
            _processEntity = _contexts.client.CreateEntity();
            _processEntity.AddProcess(ProcessName, this);
            
            // All three variants start hidden; after this, only the chosen one is ever scaled or
            // shown.
            selfVfx.SetActive(false);
            allyVfx.SetActive(false);
            enemyVfx.SetActive(false);

            switch (GetVisualKind())
            {
                case VisualKind.Self:
                    _currentVfx = selfVfx;
                    break;
                case VisualKind.Ally:
                    _currentVfx = allyVfx;
                    break;
                default:
                    _currentVfx = enemyVfx;
                    break;
            }

            _currentVfxTransform = _currentVfx.transform;
            // Cached once so each activation can replay the chosen variant's particle systems.
            _particleSystems = _currentVfx.GetComponentsInChildren<ParticleSystem>();
        }

        private VisualKind GetVisualKind()
        {
            CcgActorId localPlayerId = _contexts.client.localPlayer.Id;
            CcgActorId ownerId = _clientEntity.ownerId.Value;

            if (localPlayerId == ownerId)
                return VisualKind.Self;

            ServerEntity localPlayer = _contexts.server.GetEntityWithActor(localPlayerId);
            ServerEntity ownerPlayer = _contexts.server.GetEntityWithActor(ownerId);
            
            // If either the local player or the owner has no team, any owner other than the local
            // player counts as an enemy.
            if (!localPlayer.hasTeam || !ownerPlayer.hasTeam)
                return VisualKind.Enemy;

            return localPlayer.team.value != ownerPlayer.team.value 
                ? VisualKind.Enemy 
                : VisualKind.Ally;
        }
        
        public void DetachFromEntity(ClientEntity entity)
        {
            // The null-conditional handles a detach that was not preceded by an embed.
            _processEntity?.RemoveProcess();
        }

        private void InitAbility()
        {
            // Looks for the child entity that carries the Puskar component and resolves its server
            // counterpart. Handle retries this every tick until it succeeds.
            var weaponEntities = _contexts.client.GetEntitiesWithParent(_characterId);

            foreach (var weaponEntity in weaponEntities)
            {
                if (!weaponEntity.hasPuskarAbility)
                    continue;

                _abilityEntity = _contexts.server.GetEntityWithEntityIdentity(weaponEntity.entityIdentity.value);

                if (_abilityEntity != null)
                {
                    _init = true;
                    return;
                }
            }
        }

        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            if (!_init)
            {
                InitAbility();
                
                // Until the ability is found, nothing is animated, and later steps would otherwise
                // dereference a null _abilityEntity.
                if(!_init)
                    return ProcessState.Continue;
            }

            var isActive = _abilityEntity.isActive;
            
            UpdateAnimator(isActive, deltaTime);
            UpdateVfx(isActive, deltaTime);
            UpdateSound(isActive);
            
            // Stored after all three updates, so UpdateVfx and UpdateSound compare against the
            // previous tick's state. Storing it earlier would hide the change edge from both.
            _lastActive = isActive;
            return ProcessState.Continue;
        }

        private float _currentLayerWeight;

        private void UpdateAnimator(bool isActive, float deltaTime)
        {
            var target = isActive ? 1f : 0f;
            // MoveTowards caps the change per tick and never overshoots, so the weight stays
            // between 0 and 1.
            _currentLayerWeight = Mathf.MoveTowards(_currentLayerWeight, target, speed * deltaTime);
            animator.SetFloat(_animationParamId, _currentLayerWeight);
            animator.SetLayerWeight(_layerIndex, _currentLayerWeight);
        }
        
        private void UpdateVfx(bool isActive, float deltaTime)
        {
            // Rotation is reset to identity on every tick, even after progress has settled.
            _currentVfxTransform.rotation = Quaternion.identity;
            
            // && binds tighter than ||: this returns once the effect is fully shown while active
            // or fully hidden while inactive.
            if (isActive && _progressVfx >= 1f || !isActive && _progressVfx <= 0f)
                return;

            var speed = isActive ? showSpeed : hideSpeed;
            var curve = isActive ? showCurve : hideCurve;
            var target = isActive ? 1f : 0f;
            _progressVfx = Mathf.MoveTowards(_progressVfx, target, deltaTime * speed);

            // Example: with the default linear curve, progress 0.25 gives a scale of 0.25.
            _currentVfxTransform.localScale = Vector3.one * curve.Evaluate(_progressVfx);

            if (isActive) 
            {
                // Runs only on the first active tick: it enables the object and restarts each
                // particle system with emission turned on.
                if (!_lastActive)
                {
                    _currentVfx.SetActive(true);
                    
                    foreach (var ps in _particleSystems)
                    {
                        ps.Play();
                        var emission = ps.emission;
                        emission.enabled = true;
                    }
                }
            }
            else
            {
                // The object is hidden only once the shrink has reached 0, so the hide curve plays
                // out in full first.
                if (_progressVfx <= 0f)
                {
                    _currentVfx.SetActive(false);
                }
            }
        }
        
        private bool _lastActive;
        
        private void UpdateSound(bool isActive)
        {
            // Sends one sound per state change: the start event on activation and the finish event
            // on deactivation.
            if(isActive == _lastActive)
                return;
            
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _clientEntity, isActive ? SoundEvents.StartPuskarAbility : SoundEvents.FinishPuskarAbility, null, false);
        }
    }
}

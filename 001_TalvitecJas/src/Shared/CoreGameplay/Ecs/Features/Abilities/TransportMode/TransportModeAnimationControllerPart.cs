/*
 * View part that shows transport mode visuals on a character. On embedding, it registers itself as
 * a client process and hides its objects and particle emission. Each frame, Handle checks whether
 * the character's physics move behaviour is TransportMode. It fades a wind material in or out,
 * switches the extra objects on at the start and off once fully faded, and turns particle emission
 * on or off only when the active state changes. The wind is flipped 180 degrees at the start when
 * the character is moving in reverse.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class TransportModeAnimationControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.TransportModeAnimationControllerPart");
        /// <summary>
        /// Shader property id of the wind material's alpha, read once as the authored maximum and
        /// then driven on each fade step.
        /// </summary>
        private static readonly int WindAlphaParamId = Shader.PropertyToID("_Alpha");
        /// <summary>
        /// Multiplier on the shader alpha, so the wind material can be driven to twice its authored
        /// alpha.
        /// </summary>
        private const float ShowWindSpeed = 2f;

        [SerializeField] private ParticleSystem[] particleSystems;

        [SerializeField] private GameObject[] gameObjects;
        [SerializeField] private MeshRenderer windRenderer;

        /// <summary>
        /// Client entity carrying this part's Process, which makes Handle run every frame; its
        /// process is removed on detach.
        /// </summary>
        private ClientEntity _processEntity;
        private ClientEntity _clientEntity;
        /// <summary>
        /// Active state from the previous Handle; particle emission is switched only when the
        /// current state differs from it.
        /// </summary>
        private bool _isLastActive;

        private Material _windMaterial;
        /// <summary>
        /// The wind alpha authored on the material, used as the scale for the faded value.
        /// </summary>
        private float _showWindAlpha;
        /// <summary>
        /// Fade progress from 0 (hidden) to 1 (fully shown), advanced by deltaTime per second.
        /// </summary>
        private float _currentWindAlpha;

        private Transform _myTransform;
        private Transform _reverseTransform;

        /// <summary>
        /// Must be called before Handle runs: it caches transforms, creates the process entity and
        /// starts with everything hidden.
        /// </summary>
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _myTransform = transform;
            // The wind renderer's transform is the one rotated by 180 degrees for reverse
            // movement.
            _reverseTransform = windRenderer.transform;

            _clientEntity = entity;
            _processEntity = contexts.client.CreateEntity();
            _processEntity.AddProcess(ProcessName, this);

            InitWindMaterial();
            DisableObjects();
        }

        private void InitWindMaterial()
        {
            // Renderer.material gives this renderer its own material instance, so alpha changes do
            // not affect other renderers that share the material.
            _windMaterial = windRenderer.material;
            _showWindAlpha = _windMaterial.GetFloat(WindAlphaParamId);
            _currentWindAlpha = 0;
        }

        private void DisableObjects()
        {
            foreach (var go in gameObjects)
            {
                go.SetActive(false);
            }

            UpdateParticleSystemState(false);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            _clientEntity = null;
            _processEntity.RemoveProcess();
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            var isTransportModeActive = IsTransportModeActive();

            UpdateObjects(isTransportModeActive, deltaTime);
            
            // When the state has not changed, only the fade runs; emission and play calls happen
            // only on transitions.
            if (isTransportModeActive == _isLastActive)
            {
                return ProcessState.Continue;
            }
            
            UpdateParticleSystemState(isTransportModeActive);
            _isLastActive = isTransportModeActive;
            return ProcessState.Continue;
        }

        private void UpdateObjects(bool isActive, float deltaTime)
        {
            // Nothing to do once the fade has fully reached its target in the current direction.
            if ((isActive && _currentWindAlpha >= 1) ||
                (!isActive && _currentWindAlpha <= 0))
            {
                return;
            }
            
            var targetAlpha = isActive ? 1f : 0f;
            // MoveTowards steps by deltaTime, so a full fade takes one second. For example, from
            // 0.2 a 0.5 s frame reaches 0.7.
            _currentWindAlpha = Mathf.MoveTowards(_currentWindAlpha, targetAlpha, deltaTime);
            // Shader alpha is fade × authored alpha × 2. For example, an authored 0.4 at half fade
            // gives 0.4.
            _windMaterial.SetFloat(WindAlphaParamId, _currentWindAlpha * _showWindAlpha * ShowWindSpeed);

            // _isLastActive is updated later in Handle, so the objects switch on in the first
            // active frame. They switch off only once the fade has reached 0.
            if ((isActive && !_isLastActive) ||
                (!isActive && _currentWindAlpha <= 0))
            {
                if (isActive)
                {
                    // The reverse orientation is chosen once per activation and kept until the
                    // next one.
                    UpdateReverseState();
                }

                foreach (var go in gameObjects)
                {
                    go.SetActive(isActive);
                }
            }
        }

        private void UpdateReverseState()
        {
            var viewAngle = SightComponentHelper.GetViewAngle(_clientEntity);
            var isReverse = ReverseMovementComponentHelper.IsReverse(_clientEntity, _myTransform.eulerAngles.y, viewAngle);
            var currentEuler = _reverseTransform.localEulerAngles;
            // Only the local Y rotation is changed: 180 when reversing, 0 otherwise.
            currentEuler.y = isReverse ? 180 : 0;
            _reverseTransform.localEulerAngles = currentEuler;
        }

        private bool IsTransportModeActive()
        {
            // Without any physics move behaviour, transport mode counts as inactive.
            if (!_clientEntity.hasPhysicsMoveBehaviour)
            {
                return false;
            }

            return _clientEntity.physicsMoveBehaviour.behaviourKind == PhysicsMoveBehaviourKind.TransportMode;
        }

        private void UpdateParticleSystemState(bool isEmission)
        {
            SetEmissionParticleSystems(isEmission);
            // Turning off only disables emission; the systems are played only when emission is
            // being turned on.
            if (!isEmission)
            {
                return;
            }
            
            PlayParticleSystems();
        }

        private void SetEmissionParticleSystems(bool state)
        {
            foreach (var ps in particleSystems)
            {
                // The emission module is a struct view onto the particle system, so setting
                // enabled through the copy still changes the system.
                var emission = ps.emission;
                emission.enabled = state;
            }
        }

        private void PlayParticleSystems()
        {
            foreach (var ps in particleSystems)
            {
                ps.Play();
            }
        }
    }
}

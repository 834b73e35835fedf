/*
 * Aims a leap for the local player's character. `Show` resolves the ability and character entities
 * and creates the trajectory, end-point and radius views under the environment parent. Each
 * `Execute` casts a ray from the camera, clamps the nearest hit to the jump limits, gets the jump
 * velocity and gravity from `LeaperAbilitySharedLogic` and draws the simulated arc. `Hide` writes
 * the end point into the character's `LeaperGuidelineTarget` only if the last `Execute` produced
 * one, and removes it otherwise. After that it destroys the views, so calls must run as `Show`,
 * then any number of `Execute`, then `Hide`.
 */
using Talvitec.Jas.Client.CoreGameplay.Features.Abilities.ViewGuidelines;
using Talvitec.Jas.Client.CoreGameplay.Features.Weapons;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines
{
    public class LeaperAbilityGuideline : MonoBehaviour, IAbilityGuideline
    {
        [SerializeField] private ViewParabolicTrajectoryGuideline trajectoryViewPrefab;
        [SerializeField] private ViewRadiusGuideline radiusViewPrefab;
        [SerializeField] private GameObject endPointViewPrefab;

        /// <summary>
        /// Reused hit buffer; `RaycastNonAlloc` reports at most 30 hits per frame.
        /// </summary>
        private readonly RaycastHit[] _hits = new RaycastHit[30];
        private readonly IResourceContextManager _resourceContextManager;
        private readonly ParabolicTrajectoryGuideline _parabolicTrajectoryGuideline = new ParabolicTrajectoryGuideline();
        private ClientEntity _abilityClientEntity;
        private LeaperAbilityDescription _abilityDescription;
        private ServerEntity _abilityServerEntity;
        private ICamera _camera;
        private ClientEntity _character;
        private GameObject _endPointView;
        private GuidelineEnvironment _environment;
        private ViewRadiusGuideline _radiusView;
        private bool _hasValidEndPoint;
        private ViewParabolicTrajectoryGuideline _trajectoryView;

        public void Show(GuidelineEnvironment environment)
        {
            _environment = environment;
            _camera = environment.EcsContexts.client.camera.Camera;
            _abilityServerEntity = environment.AbilityServerEntity;
            // The ability's client entity is found through the server entity's identity value.
            _abilityClientEntity = environment.EcsContexts.client.GetEntityWithEntityIdentity(_abilityServerEntity.entityIdentity.value);
            _abilityDescription = (LeaperAbilityDescription)_abilityClientEntity.abilityDescription.Value;
            // Goes from the local player's transport server entity to its spawned character id,
            // then to the client character entity.
            var ownerClientTransportServerEntity =
                environment.EcsContexts.server.GetEntityWithActor(environment.EcsContexts.client.localPlayer.Id);
            _character = environment.EcsContexts.client.GetEntityWithEntityIdentity(ownerClientTransportServerEntity
                .spawnedCharacter.CharacterId);
            _trajectoryView = CreateView(trajectoryViewPrefab, _environment.Parent);
            _endPointView = CreateGameObject(endPointViewPrefab, _environment.Parent);
            _radiusView = CreateView(radiusViewPrefab, _environment.Parent);
            _radiusView.Init();
            IsActive = true;
            _hasValidEndPoint = false;
            // Removes a target left over from earlier aiming, so it cannot be reused if this
            // session ends without a valid point.
            if (_character.hasLeaperGuidelineTarget)
            {
                _character.RemoveLeaperGuidelineTarget();
            }
        }

        public void Execute(float deltaTime)
        {
            // Reset every frame so that `Hide` only trusts a point computed in the latest
            // `Execute`.
            _hasValidEndPoint = false;
            var cameraTransform = _camera.Camera.transform;
            // Layer mask 1 limits the ray to layer 0 (Default).
            var hitsCounter = Physics.RaycastNonAlloc(new Ray(cameraTransform.position, cameraTransform.forward), _hits,
                float.PositiveInfinity, 1);
            if (hitsCounter <= 0)
            {
                // With no hit only the arc is hidden; the end marker and radius view keep their
                // last positions.
                _trajectoryView.SetVisible(false);
                return;
            }

            var fromPosition = cameraTransform.position;
            // Picks the hit nearest to the camera among the hits reported.
            var endPoint = PhysicsUtils.GetNearHit(_hits, hitsCounter, fromPosition);
            endPoint = ClampEndPoint(endPoint);
            if (!LeaperAbilitySharedLogic.CalcJumpParams(_abilityClientEntity.leaperAbility, _character, endPoint, out var velocity, out var gravity))
            {
                _trajectoryView.SetVisible(false);
                return;
            }

            // Steps the arc by `Time.fixedDeltaTime`. The arc can stop early on geometry, so its
            // `EndPoint` may differ from the clamped target.
            var buildTrajectoryData = _parabolicTrajectoryGuideline.Calc(_character.position.value, velocity, gravity, Time.fixedDeltaTime);
            _trajectoryView.Draw(buildTrajectoryData);
            _trajectoryView.SetVisible(true);
            // `PrepareAbility` later reads this marker's position as the leap target.
            _endPointView.transform.position = buildTrajectoryData.EndPoint;
            _hasValidEndPoint = true;
            // The radius view is drawn from the camera position to the simulated end, sized by
            // `aoeRadius`.
            _radiusView.Draw(fromPosition, buildTrajectoryData.EndPoint, _abilityDescription.aoeRadius);
        }

        public void Hide(out bool shouldApplyAbility)
        {
            IsActive = false;
            // Always true; when there is no valid point, `PrepareAbility` removes the target
            // instead.
            shouldApplyAbility = true;
            // Must run before `Terminate`, which destroys and clears the end-point view that
            // `PrepareAbility` reads.
            PrepareAbility();
            Terminate();
        }

        public bool IsActive { get; private set; }

        private T CreateView<T>(T prefab, Transform parent) where T : MonoBehaviour =>
            CreateGameObject(prefab.gameObject, parent).GetComponent<T>();

        private GameObject CreateGameObject(GameObject prefab, Transform parent) =>
            Instantiate(prefab, Vector3.zero, Quaternion.identity, parent);

        /// <summary>
        /// Clamps height first, then horizontal-plus-vertical distance, then enforces the minimum.
        /// Example with the character at (0,0,0), max height 5, jump distance 10 and minimum 2: a
        /// hit at (20,8,0) becomes (20,5,0), then about (9.70,2.43,0). A hit at (1,0.5,0) (length
        /// about 1.12) is flattened to (1,0,0) and pushed out to (2,0,0). A point straight above
        /// the character flattens to zero length and returns the character position.
        /// </summary>
        private Vector3 ClampEndPoint(Vector3 endPoint)
        {
            var characterPosition = _character.position.value;
            var maxJumpHeight = _abilityDescription.maxJumpHeight;
            endPoint = new Vector3(endPoint.x, Mathf.Clamp(endPoint.y, characterPosition.y - maxJumpHeight,
                characterPosition.y + maxJumpHeight), endPoint.z);
            var displacement = endPoint - characterPosition;
            displacement = Vector3.ClampMagnitude(displacement, _abilityDescription.jumpDistance);
            if (displacement.magnitude < _abilityDescription.minJumpDistance)
            {
                endPoint = new Vector3(endPoint.x, characterPosition.y, endPoint.z);
                displacement = _abilityDescription.minJumpDistance * (endPoint - characterPosition).normalized;
            }

            endPoint = characterPosition + displacement;
            return endPoint;
        }

        /// <summary>
        /// Uninits the radius view before destroying it, then clears the view and camera
        /// references. `Execute` cannot run again until the next `Show`.
        /// </summary>
        private void Terminate()
        {
            _radiusView.Uninit();
            Destroy(_endPointView);
            Destroy(_trajectoryView.gameObject);
            Destroy(_radiusView.gameObject);
            _trajectoryView = null;
            _endPointView = null;
            _radiusView = null;
            _camera = null;
        }

        /// <summary>
        /// A valid point replaces any earlier target; otherwise a stale target is removed.
        /// </summary>
        private void PrepareAbility()
        {
            if (_hasValidEndPoint)
            {
                _character.ReplaceLeaperGuidelineTarget(_endPointView.transform.position);
                return;
            }

            if (_character.hasLeaperGuidelineTarget)
            {
                _character.RemoveLeaperGuidelineTarget();
            }
        }
    }
}

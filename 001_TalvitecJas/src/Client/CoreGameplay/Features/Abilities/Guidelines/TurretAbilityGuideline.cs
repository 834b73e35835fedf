/*
 * Places a marker for dropping a turret. Each `Execute` casts a ray from the camera on layer mask
 * 1 and passes the hit to `DropItemTurretAbilityBehavior.GetPoint` with the character position and
 * ability settings. The marker moves only when that call accepts a point, but it always turns to
 * the camera's yaw. `Show` removes any earlier `DropItemSpawnPosition` from the ability entity.
 * `Hide` writes the marker's position and forward vector there only if the latest `Execute` found
 * a valid point, so otherwise the ability is left without a spawn position.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines
{
    public class TurretAbilityGuideline : MonoBehaviour, IAbilityGuideline
    {
        [SerializeField] private GameObject marker;

        private Vector3 _position;
        private GuidelineEnvironment _environment;
        private ClientEntity _abilityClientEntity;
        private IDropItemAbilitySettings _settings;
        private ClientEntity _character;
        private bool _hasValidEndPoint;
        
        /// <summary>
        /// Both properties go through `_environment`, so they throw between `Hide`, which clears
        /// it, and the next `Show`.
        /// </summary>
        private ServerEntity AbilityServerEntity => _environment.AbilityServerEntity;
        
        private Shared.CoreGameplay.Ecs.Features.Camera.ICamera Camera =>
            _environment.EcsContexts.client.camera.Camera;
        
        private void Awake()
        {
            marker.SetActive(false);
        }

        public void Show(GuidelineEnvironment environment)
        {
            IsActive = true;
            _hasValidEndPoint = false;
            _environment = environment;
            _abilityClientEntity =
                _environment.EcsContexts.client.GetEntityWithEntityIdentity(AbilityServerEntity.entityIdentity.value);
            _settings =
                (IDropItemAbilitySettings)_abilityClientEntity.abilityDescription.Value.AbilitySettings;
            var ownerClientTransportServerEntity =
                _environment.EcsContexts.server.GetEntityWithActor(_environment.EcsContexts.client.localPlayer.Id);
            _character = _environment.EcsContexts.client.GetEntityWithEntityIdentity(ownerClientTransportServerEntity
                .spawnedCharacter.CharacterId);
            InitMarker();
            // Clears a spawn position from earlier aiming, so an aborted aim cannot reuse it.
            if (_abilityClientEntity.hasDropItemSpawnPosition)
            {
                _abilityClientEntity.RemoveDropItemSpawnPosition();
            }
        }

        public void Execute(float deltaTime)
        {
            // Reset every frame so that `Hide` only uses a point found in the latest `Execute`.
            _hasValidEndPoint = false;
            var cameraTransform = Camera.Camera.transform;
            if (!Physics.Raycast(new Ray(cameraTransform.position, cameraTransform.forward), out var hit, float.PositiveInfinity, 1))
            {
                // With no hit the marker keeps its last position and rotation, and the flag stays
                // false.
                return;
            }

            if (DropItemTurretAbilityBehavior.GetPoint(_character.position.value, hit.point, _settings,
                out var point))
            {
                _hasValidEndPoint = true;
                marker.transform.position = point;
            }

            // Rotation follows the camera even when `GetPoint` rejects the point, so forward can
            // change while the position stays old.
            marker.transform.eulerAngles = new Vector3(0, cameraTransform.eulerAngles.y, 0);
        }

        private void InitMarker()
        {
            marker.transform.SetParent(_environment.Parent);
            marker.SetActive(true);
            // Layer 2 is also outside mask 1, so the camera ray in `Execute` passes through the
            // marker.
            marker.layer = 2; // ignore raycast layer
        }

        public void Hide(out bool shouldApplyAbility)
        {
            IsActive = false;
            shouldApplyAbility = true;
            // Runs before the marker is switched off, and reads its position and forward vector.
            PrepareAbility();
            marker.SetActive(false);
            _environment = null;
        }

        public bool IsActive { get; private set; }

        private void PrepareAbility()
        {
            if (!_hasValidEndPoint)
            {
                return;
            }

            _abilityClientEntity.ReplaceDropItemSpawnPosition(marker.transform.position, marker.transform.forward);
        }

        private void OnDestroy()
        {
            // `InitMarker` moves the marker under the environment parent, so it may no longer be a
            // child of this object; it is destroyed explicitly.
            Destroy(marker);
        }
    }
}

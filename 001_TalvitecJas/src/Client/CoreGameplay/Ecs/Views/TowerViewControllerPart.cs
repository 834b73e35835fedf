/*
 * Turns a tower transform around the vertical axis toward a wanted yaw at a capped rate. Execute
 * follows the entity's sight when present, or the AI look target when a server-side AI brain owned
 * by the local player drives it. With overrideTowerRotation, the last rotation produced here is
 * saved and restored in LateUpdate and before each turn.
 */
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class TowerViewControllerPart : MonoBehaviour, IViewControllerPart, ITowerBehavior
    {
        [SerializeField]
        private Transform tower;

        [SerializeField]
        private float turnSpeed;

        [SerializeField] 
        private bool localRotation;

        [SerializeField] 
        private bool overrideTowerRotation;

        /// <summary>
        /// Chosen in EmbedToEntity; in Self mode each turn is followed by dropping local pitch and
        /// roll.
        /// </summary>
        private Space _rotationSpace;
        private Quaternion _savedRotation;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _rotationSpace = localRotation ? Space.Self : Space.World;
            entity.AddTower(tower, this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveTower();
        }
        
        public void Execute(Contexts contexts, ClientEntity entity, float deltaTime)
        {
            if (entity.hasSight)
            {
                var wantAngle = entity.sight.transform.eulerAngles.y;

                Rotate(wantAngle, deltaTime);

                return;
            }

            var serverEntity = contexts.server.GetEntityWithEntityIdentity(entity.entityIdentity.value);

            if (IsControlledViaAi(contexts.client.localPlayer.Id, entity, serverEntity))
            {
                var direction = Vector3Utils.ToLateral(entity.aiLookTarget.lookPosition - entity.position.value);
                // Yaw measured from +z toward +x: a lateral direction (1, 0, 0) gives 90 and (0,
                // 0, -1) gives 180.
                var wantAngle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;

                Rotate(wantAngle, deltaTime);
            }
        }

        /// <summary>
        /// Applies the rotation in world space, then in Self mode keeps only the local yaw. The
        /// result is saved so the override restores it.
        /// </summary>
        public void SetRotation(Quaternion rotation)
        {
            tower.rotation = rotation;

            if (_rotationSpace == Space.Self)
            {
                tower.localEulerAngles = new Vector3(0, tower.localEulerAngles.y, 0);
            }

            if (overrideTowerRotation)
            {
                _savedRotation = tower.localRotation;
            }
        }

        /// <summary>
        /// Reapplies the saved local rotation every frame, so other changes to the tower's local
        /// rotation during the frame do not stay visible.
        /// </summary>
        private void LateUpdate()
        {
            if (overrideTowerRotation)
            {
                tower.localRotation = _savedRotation;
            }
        }
        
        /// <summary>
        /// Turns by the shortest signed angle, capped at turnSpeed * deltaTime. For example,
        /// turnSpeed 180 and deltaTime 0.02 give a cap of 3.6; from 350 toward 10 the signed
        /// difference is +20, so the tower turns 3.6 degrees.
        /// </summary>
        private void Rotate(float wantAngle, float deltaTime)
        {
            if (overrideTowerRotation)
            {
                tower.localRotation = _savedRotation;
            }

            var towerForward = tower.forward;
            var currentAngle = Mathf.Atan2(towerForward.x, towerForward.z) * Mathf.Rad2Deg;
            var maxStep = turnSpeed * deltaTime;
            var delta = Mathf.Clamp(Mathf.DeltaAngle(currentAngle, wantAngle), -maxStep, maxStep);

            tower.Rotate(Vector3.up, delta, _rotationSpace);

            if (_rotationSpace == Space.Self)
            {
                tower.localEulerAngles = new Vector3(0, tower.localEulerAngles.y, 0);
            }

            if (overrideTowerRotation)
            {
                _savedRotation = tower.localRotation;
            }
        }
        
        /// <summary>
        /// True only when the client entity has a look target and the server entity's AI brain is
        /// owned by the local player.
        /// </summary>
        private static bool IsControlledViaAi(CcgActorId localPlayerId, ClientEntity clientEntity, ServerEntity serverEntity)
        {
            return clientEntity.hasAiLookTarget
                && serverEntity.hasAiBrain
                && serverEntity.aiBrain.ownerId == localPlayerId;
        }
    }
}

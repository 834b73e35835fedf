/*
 * Places the mech model from entity data and writes it back. Normal moves go through
 * CharacterController.Move so collisions apply. Initialization and extrapolated updates instead
 * disable the controller, set the transform directly and re-enable it unless colliders were
 * disabled. A separate legs object keeps a fixed offset, captured at initialization, and is moved
 * after every position change. Gravity is written to the entity once during InitializeView.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    [RequireComponent(typeof(CharacterController))]
    public class MechViewController : CharacterViewControllerBase, ICollidersController, IPhysicsViewController, IViewController
    {
        //================================================================
        #region Fields & Properties
        //================================================================
        [Header("Model")]
        public GameObject legs;
        
        [Header("Gravity")]
        public float gravityForce = 10f;

        private CharacterController _characterController;
        private Vector3 _legsOffset;

        private bool _physicsRemoved;

        //================================================================
        #endregion
        //================================================================
        
        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);
            var mainTransform = transform;
            _characterController = GetComponent<CharacterController>();
            // Поскольку бысто двигаем CharacterController нужно сделать сдвиг ног уже после всех действий
            _legsOffset = legs == null ? Vector3.zero : transform.position - legs.transform.position;

            // The first placement bypasses collision so the model appears exactly at the entity's
            // position.
            UpdatePositionWithoutCharacterController(entity.position.value);

            if (entity.hasBodyRotation)
            {
                mainTransform.rotation = entity.bodyRotation.value;
            }
            else
            {
                // An entity without a stored rotation takes the prefab's current rotation.
                entity.ReplaceBodyRotation(mainTransform.rotation);
            }

            entity.ReplaceGravity(gravityForce);
        }

        public Vector3 MoveTo(Vector3 newPosition)
        {
            UpdatePositionWithCharacterController(newPosition);
            // Returns the position actually reached, which can differ from newPosition when a
            // collision stops the move.
            return transform.position;
        }
        
        /// <summary>
        /// Обновление данных сущности на основе состояния трансформации вьюшки.
        /// </summary>
        public void UpdateEntityWithDataFromView()
        {
            var mainTransform = transform;
            var entity = Entity;
            entity.ReplacePosition(mainTransform.position);
            entity.ReplaceBodyRotation(mainTransform.rotation);
        }

        /// <summary>
        /// Обновление состояний трансформации вьюшки на основе данных из сущности.
        /// </summary>
        /// <param name="extrapolation"></param>
        public void UpdateViewWithDataFromEntity(bool extrapolation)
        {
            var entity = Entity;
            UpdateModelWithEcsValues(entity, extrapolation);
        }
        
        private void UpdateModelWithEcsValues(ClientEntity entity, bool teleport)
        {
            var mainTransform = transform;
            var newPosition = entity.position.value;
            // An extrapolated update is treated as a teleport, with direct placement and no
            // collision.
            if (teleport)
            {
                UpdatePositionWithoutCharacterController(newPosition);
            }
            else
            {
                UpdatePositionWithCharacterController(newPosition);
            }

            if (entity.hasBodyRotation)
            {
                mainTransform.rotation = entity.bodyRotation.value;
            }
        }
        
        public void DisableColliders()
        {
            // Repeated calls do nothing. The flag also stops direct placement from re-enabling the
            // controller later.
            if (_physicsRemoved)
            {
                return;
            }

            GetComponent<CharacterController>().enabled = false;
            _physicsRemoved = true;
        }

        private void UpdatePositionWithCharacterController(Vector3 newPosition)
        {
            var old = transform.position;
            // Move takes a displacement, so the target is turned into a delta from the current
            // position.
            _characterController.Move(newPosition - old);

            if (legs != null)
            {
                var p = transform.position;
                legs.transform.position = p - _legsOffset;
            }
        }

        private void UpdatePositionWithoutCharacterController(Vector3 newPosition)
        {
            var mainTransform = transform;
            // The controller is disabled while the position is set directly, then re-enabled only
            // if colliders have not been disabled.
            _characterController.enabled = false;
            mainTransform.position = newPosition;
            _characterController.enabled = !_physicsRemoved;

            if (legs != null)
            {
                legs.transform.position = mainTransform.position - _legsOffset;
            }
        }
    }
}

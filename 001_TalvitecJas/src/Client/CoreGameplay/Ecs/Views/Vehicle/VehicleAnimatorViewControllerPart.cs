/*
 * Tracks whether the vehicle moves forward or backward in its own frame, and reports this as 1, -1
 * or 0 through GetState. EmbedToEntity creates a separate entity that runs Handle as a process and
 * adds this part to the entity's PhysicsRootComponent. Each Handle compares the current lateral
 * position with the one kept from the previous call. Store and Restore shift that kept position
 * when the root position is saved and restored.
 */
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VehicleAnimatorViewControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler, IPhysicsPart, IForwardMoveState
    {
        private class VehicleAnimatorViewControllerPartState : IPhysicsPartState
        {
            /// <summary>
            /// Root position captured by Store and read back by Restore.
            /// </summary>
            public Vector3 position;
        }

        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.VehicleAnimatorViewControllerPart");

        private ClientEntity _entity;
        private ClientEntity _executeEntity;
        private Transform _myTransform;

        /// <summary>
        /// Lateral position from the previous Handle; the next displacement is measured from it.
        /// </summary>
        private Vector3 _lastPosition;
        private int _forward;
        
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _executeEntity = contexts.client.CreateEntity();
            _executeEntity.AddProcess(ProcessName, this);

            _entity = entity;
            _myTransform = transform;
            _lastPosition = _myTransform.position.ToLateral();
            entity.GetOrAdd<PhysicsRootComponent>(r => r.Reset()).Add(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            // Only the process is removed here; after _entity is cleared, Handle returns at once
            // without touching _forward.
            _executeEntity.RemoveProcess();
            _entity = null;
        }
        
        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            if (_entity == null)
            {
                return ProcessState.Continue;
            }

            var position = _myTransform.position.ToLateral();
            var direction = position - _lastPosition;
            _lastPosition = position;
            // The displacement is taken into local space with its length kept, so the sign of z
            // separates forward from backward: 0.2 along local -z gives -1, and no lateral move
            // gives 0.
            var directionLocal = _myTransform.InverseTransformVectorWithLength(direction);
            if (directionLocal.z > 0)
            {
                _forward = 1;
            }
            else if (directionLocal.z < 0)
            {
                _forward = -1;
            }
            else
            {
                _forward = 0;
            }
            
            _entity.SaveRootInternalStates();
            
            return ProcessState.Continue;
        }

        public void Store(ClientEntity root, ref IPhysicsPartState state)
        {
            // An existing state of this type is reused; null or any other type is replaced by a
            // new object.
            if (state is not VehicleAnimatorViewControllerPartState vehicleAnimatorState)
            {
                vehicleAnimatorState = new VehicleAnimatorViewControllerPartState();
                state = vehicleAnimatorState;
            }
            
            vehicleAnimatorState.position = root.position.value;
        }

        public void Restore(ClientEntity root, IPhysicsPartState state)
        {
            // Restore expects the state object that Store produced; any other type fails this
            // cast.
            var vehicleAnimatorState = (VehicleAnimatorViewControllerPartState) state;
            // The baseline moves by as much as the root moved between Store and now, so that jump
            // is not read as driving in the next Handle.
            var deltaPos = root.position.value - vehicleAnimatorState.position;
            _lastPosition += deltaPos;
        }

        public int GetState()
        {
            return _forward;
        }
    }
}

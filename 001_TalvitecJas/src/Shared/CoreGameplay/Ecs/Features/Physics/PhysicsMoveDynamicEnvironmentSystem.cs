/*
 * Carries locally controlled and extrapolated physics entities along with moving environment
 * objects. Each frame, it first links each such entity to a dynamic object whose snap volume
 * contains it. It then records each linked entity's position in its object's volume space and
 * moves every dynamic object to its current time. Finally, it places each linked, non-remote
 * entity back at its recorded local position under the volume. Unity's transform sync runs only
 * when at least one linked entity was placed.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Collections;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public class PhysicsMoveDynamicEnvironmentSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<PhysicsMoveDynamicEnvironmentSystem>();

        /// <summary>
        /// Reused scratch set. It starts with every currently linked local or extrapolated entity
        /// and ends holding those found in no snap volume, whose links are then removed.
        /// </summary>
        private readonly HashSet<ClientEntity> _detachedEntities;
        private readonly IGroup<ClientEntity> _dynamicEnvironment;
        private readonly IGroup<ClientEntity> _linkedEntities;
        /// <summary>
        /// Per-frame move list, rebuilt in SaveLinkedObjectsPositions. For each dynamic object it
        /// holds one non-link entry, followed by one link entry per entity linked to that object.
        /// </summary>
        private readonly CollectionOfStructs<MoveHolder> _moves;
        /// <summary>
        /// A set, so that an entity in both the local and the extrapolation group is tested only
        /// once.
        /// </summary>
        private readonly HashSet<ClientEntity> _physicsEntities;
        private readonly IGroup<ClientEntity> _physicsExtrapolationEntities;
        private readonly IGroup<ClientEntity> _physicsLocalEntities;
        private readonly ClientContext _client;

        public PhysicsMoveDynamicEnvironmentSystem(Contexts contexts)
        {
            _client = contexts.client;
            _dynamicEnvironment = contexts.client.GetGroup(ClientMatcher.DynamicEnvironmentObjectTime);
            // Only local or extrapolated entities are candidates for detaching, so links held by
            // other entities are never removed by this system.
            _linkedEntities = contexts.client.GetGroup(
                ClientMatcher.AllOf(
                    ClientMatcher.DynamicEnvironmentLink).AnyOf(
                    ClientMatcher.LocalControl,
                    ClientMatcher.ClientExtrapolation));
            _physicsLocalEntities = contexts.client.GetGroup(
                ClientMatcher.AllOf(
                    ClientMatcher.LocalControl,
                    ClientMatcher.View,
                    ClientMatcher.PhysicsMoveBehaviourCollection));
            _physicsExtrapolationEntities = contexts.client.GetGroup(
                ClientMatcher.AllOf(
                    ClientMatcher.ClientExtrapolation,
                    ClientMatcher.View,
                    ClientMatcher.PhysicsMoveBehaviourCollection));

            _moves = new CollectionOfStructs<MoveHolder>(10);
            _detachedEntities = new HashSet<ClientEntity>();
            _physicsEntities = new HashSet<ClientEntity>();
        }

        public void Execute()
        {
            // Links are refreshed against the objects' current positions, and local positions are
            // captured before MoveDynamicObjects changes them. Linked entities are placed only
            // afterwards; reordering these calls would drop riders or leave them behind.
            UpdateDynamicEnvironmentLinks();
            SaveLinkedObjectsPositions(_client);

            MoveDynamicObjects();
            var moved = MoveLinkedObjects();

            if (moved > 0)
            {
                SyncTransformsAndColliders();
            }
        }

        private void UpdateDynamicEnvironmentLinks()
        {
            // Every currently linked local or extrapolated entity starts as detached; entities found inside a snap
            // volume below are taken out of this set.
            _detachedEntities.Clear();
            foreach (var entity in _linkedEntities)
            {
                _detachedEntities.Add(entity);
            }

            _physicsEntities.Clear();
            foreach (var entity in _physicsLocalEntities)
            {
                _physicsEntities.Add(entity);
            }

            foreach (var entity in _physicsExtrapolationEntities)
            {
                _physicsEntities.Add(entity);
            }

            foreach (var entity in _dynamicEnvironment)
            {
                var component = entity.dynamicEnvironmentViewLink;
                var dynamicObject = component.dynamicObject;
                
                var snapVolume = dynamicObject.SnapVolume;
                // An object without a snap volume is logged as an error on every frame and links
                // no entities.
                if (snapVolume == null)
                {
                    Log.Error("Dynamic environment object snap volume is not set.\r\n" +
                              $"{component.dynamicObject.Transform.gameObject}");
                    continue;
                }
                
                foreach (var physicsEntity in _physicsEntities)
                {
                    var physicsEntityPosition = physicsEntity.position.value;
                    var closes = snapVolume.ClosestPoint(physicsEntityPosition);
                    // An entity counts as inside or on the volume when the volume's closest point
                    // to it lies within 0.01 of its position on every axis tolerance that
                    // AlmostEqual applies.
                    if (Vector3Utils.AlmostEqual(
                            closes,
                            physicsEntityPosition,
                            0.01f))
                    {
                        var volumeTransform = dynamicObject.Transform;
                        var volumePosition = volumeTransform.position;
                        // The offset is taken from the object's own transform, not the snap
                        // volume's, and it is replaced on every frame the entity stays inside. An
                        // entity inside several volumes ends up linked to the last one checked.
                        var offset = physicsEntityPosition - volumePosition;
                        physicsEntity.ReplaceDynamicEnvironmentLink(entity.entityIdentity.value, offset);
                        _detachedEntities.Remove(physicsEntity);
                    }
                }
            }

            // Links are removed only after all volumes have been checked, so an entity that left
            // one volume but sits in another stays linked.
            foreach (var detached in _detachedEntities)
            {
                detached.RemoveDynamicEnvironmentLink();
            }
        }

        private void SaveLinkedObjectsPositions(ClientContext client)
        {
            _moves.Clear();
            foreach (var entity in _dynamicEnvironment)
            {
                var component = entity.dynamicEnvironmentViewLink;
                var dynamicObjectId = entity.entityIdentity.value;
                var dynamicObject = component.dynamicObject;
                
                // Without a snap volume, the object's own transform is used, so the object still
                // gets a non-link entry and is moved.
                var volume = dynamicObject.SnapVolume == null ?
                    component.dynamicObject.Transform :
                    dynamicObject.SnapVolume.transform;
                
                ref var move = ref _moves.Add();
                move.dynamicObject = dynamicObject;
                move.dynamicObjectEntity = entity;
                move.dynamicObjectTransform = volume;
                move.isLink = false;

                // Every entity linked to this object id is recorded here, remote-controlled ones
                // included; MoveLinkedObjects skips those later. A null or empty result means
                // nothing rides this object.
                var transformsWithDynamicEnvironmentLink = client.GetEntitiesWithDynamicEnvironmentLink(dynamicObjectId);
                if (transformsWithDynamicEnvironmentLink == null || transformsWithDynamicEnvironmentLink.Count == 0)
                {
                    continue;
                }

                foreach (var linkedObject in transformsWithDynamicEnvironmentLink)
                {
                    var worldPosition = linkedObject.position.value;

                    // Saved in the volume's local space so that TransformPoint later reapplies any
                    // translation, rotation or scale the volume gains from Move. For example, if
                    // the volume rises from y 4 to y 6, a rider saved at y 5 is placed at y 7.
                    var localPosition = volume.InverseTransformPoint(worldPosition);
                    
                    ref var linkedMove = ref _moves.Add();
                    linkedMove.dynamicObject = dynamicObject;
                    linkedMove.dynamicObjectEntity = entity;
                    linkedMove.dynamicObjectTransform = volume;
                    linkedMove.isLink = true;
                    linkedMove.linkedObjectEntity = linkedObject;
                    linkedMove.localPosition = localPosition;
                }
            }
        }

        private void MoveDynamicObjects()
        {
            for (var i = 0; i < _moves.count; i++)
            {
                ref var move = ref _moves.entries[i];
                if (move.isLink)
                {
                    continue;
                }

                var entity = move.dynamicObjectEntity;
                MoveDynamicObject(entity, move.dynamicObject);
            }
        }

        /// <summary>
        /// The object computes its position from the entity's DynamicEnvironmentObjectTime, and the
        /// returned position is written onto the entity.
        /// </summary>
        private static void MoveDynamicObject(ClientEntity entity, IDynamicEnvironment dynamicObject)
        {
            var position = dynamicObject.Move(entity.dynamicEnvironmentObjectTime.time);
            entity.ReplacePosition(position);
        }

        private int MoveLinkedObjects()
        {
            var movesPerformed = 0;
            for (var i = 0; i < _moves.count; i++)
            {
                ref var move = ref _moves.entries[i];
                if (!move.isLink)
                {
                    continue;
                }

                var linkedEntity = move.linkedObjectEntity;
                // Remote-controlled riders are neither moved nor counted here.
                if (linkedEntity.isRemoteControl)
                {
                    continue;
                }

                var worldPosition = move.dynamicObjectTransform.TransformPoint(move.localPosition);
                linkedEntity.ReplacePosition(worldPosition);
            
                // A view whose controller is not an IPhysicsViewController is not refreshed, but
                // RestoreRootInternalStates still runs and the move still counts.
                if (linkedEntity.hasView)
                {
                    if (linkedEntity.view.Controller is IPhysicsViewController vc)
                    {
                        vc.UpdateViewWithDataFromEntity(false);
                    }
                }
                
                PhysicsUtils.RestoreRootInternalStates(linkedEntity);
                movesPerformed += 1;
            }

            return movesPerformed;
        }

        /// <summary>
        /// Unity's Physics.SyncTransforms pushes the transform changes made this frame to the
        /// physics colliders before later physics queries.
        /// </summary>
        private static void SyncTransformsAndColliders()
        {
            UnityEngine.Physics.SyncTransforms();
        }

        /// <summary>
        /// One entry of the move list. dynamicObjectTransform is the snap volume's transform, or
        /// the object's own when it has none. linkedObjectEntity and localPosition are meaningful
        /// only when isLink is true.
        /// </summary>
        private struct MoveHolder
        {
            public IDynamicEnvironment dynamicObject;
            public ClientEntity dynamicObjectEntity;
            public Transform dynamicObjectTransform;
            public bool isLink;
            public ClientEntity linkedObjectEntity;
            public Vector3 localPosition;
            public Quaternion localRotation;
        }
    }
}

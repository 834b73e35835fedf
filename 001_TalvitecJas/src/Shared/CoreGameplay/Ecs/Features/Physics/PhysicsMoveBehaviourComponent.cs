/*
 * Records which physics move behaviour kind an entity uses, and keeps a per-entity table of
 * behaviour implementations keyed by kind. The kind component is replicated as one byte, and
 * during interpolation it snaps to the end state instead of blending. The companion extensions
 * create the table on first definition, refuse a kind that is already defined, and remove the
 * whole table component once its last entry is gone.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client]
    [Server]
    public class PhysicsMoveBehaviourComponent : IInterpolationComponent
    {
        public PhysicsMoveBehaviourKind behaviourKind;
        
        #region ISupportReadAndWrite

        public void ReadFrom(IDataReader reader)
        {
            // This must mirror WriteTo: the kind travels as a single byte, so every kind value has
            // to fit in 0 to 255.
            behaviourKind = (PhysicsMoveBehaviourKind) reader.ReadByte();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteByte((byte) behaviourKind);
        }

        #endregion

        #region ISupportReplication<PhysicsMoveBehaviourComponent>

        public void CopyTo(IReplicationComponent component)
        {
            var copy = (PhysicsMoveBehaviourComponent) component;
            copy.behaviourKind = behaviourKind;
        }

        /// <summary>
        /// Two components are equal exactly when their kinds match.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (PhysicsMoveBehaviourComponent) component;
            return other.behaviourKind == behaviourKind;
        }

        #endregion

        #region ISupportInterpolation<PhysicsMoveBehaviourComponent>

        /// <summary>
        /// A discrete kind cannot be blended, so start and progress are ignored and the end kind is
        /// taken at any progress.
        /// </summary>
        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            behaviourKind = ((PhysicsMoveBehaviourComponent) end).behaviourKind;
        }

        #endregion
    }

    [Client]
    public class PhysicsMoveBehaviourCollectionComponent : IComponent
    {
        /// <summary>
        /// The physics move system looks up the entity's chosen kind here; a kind with no entry
        /// leaves that entity unmoved.
        /// </summary>
        public Dictionary<PhysicsMoveBehaviourKind, IPhysicsMoveBehaviour> behaviours;
    }

    public static class PhysicsMoveBehaviourCollectionComponentCompanion
    {
        public static void DefinePhysicsBehaviour(
            this ClientEntity entity,
            PhysicsMoveBehaviourKind behaviourKind,
            IPhysicsMoveBehaviour behaviour)
        {
            Dictionary<PhysicsMoveBehaviourKind, IPhysicsMoveBehaviour> behaviours;
            if (!entity.hasPhysicsMoveBehaviourCollection)
            {
                behaviours = new Dictionary<PhysicsMoveBehaviourKind, IPhysicsMoveBehaviour>();
                entity.AddPhysicsMoveBehaviourCollection(behaviours);
            }
            else
            {
                behaviours = entity.physicsMoveBehaviourCollection.behaviours;
            }

            // Defining the same kind twice throws JasException, so remove the old definition
            // before swapping behaviours. When this throws on an entity's first definition, the
            // empty collection component has already been added.
            if (behaviours.ContainsKey(behaviourKind))
            {
                throw new JasException($"Physics behaviour '{behaviourKind}' already defined.");
            }

            behaviours.Add(behaviourKind, behaviour);
        }

        public static void RemovePhysicsBehaviourDefinition(this ClientEntity entity, PhysicsMoveBehaviourKind behaviourKind)
        {
            if (!entity.hasPhysicsMoveBehaviourCollection)
            {
                return;
            }

            var collection = entity.physicsMoveBehaviourCollection.behaviours;
            collection.Remove(behaviourKind);
            // Removing the last entry removes the collection component, so the entity leaves
            // groups that require it, such as the physics move system's.
            if (collection.Count == 0)
            {
                entity.RemovePhysicsMoveBehaviourCollection();
            }
        }
    }
}

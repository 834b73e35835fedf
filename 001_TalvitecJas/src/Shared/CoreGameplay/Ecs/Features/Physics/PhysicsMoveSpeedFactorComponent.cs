/*
 * Replicated component carried by a separate factor entity, recording that a source (parent)
 * applies a speed multiplier to a target. Both ids are indexed so that factors can be found by
 * either one. It serializes as two unsigned ints and a float in a fixed order.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client]
    [Server]
    public class PhysicsMoveSpeedFactorComponent : IReplicationComponent
    {
        [EntityIndex] public CcgEntityId parent;

        [EntityIndex] public CcgEntityId target;
        public float speedFactor;

        #region ISupportReadAndWrite

        /// <summary>
        /// The read order must match WriteTo exactly: parent, then target, then speedFactor.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            parent = CcgEntityId.ValueOf(reader.ReadUInt());
            target = CcgEntityId.ValueOf(reader.ReadUInt());
            speedFactor = reader.ReadFloat();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(parent.Value);
            writer.WriteUInt(target.Value);
            writer.WriteFloat(speedFactor);
        }

        #endregion

        #region ISupportReplication<PhysicsMoveSpeedFactorComponent>

        public void CopyTo(IReplicationComponent component)
        {
            var copy = (PhysicsMoveSpeedFactorComponent) component;
            copy.parent = parent;
            copy.target = target;
            copy.speedFactor = speedFactor;
        }

        /// <summary>
        /// Ids must match exactly, but factors differing by less than 0.01, such as 1.000 and
        /// 1.005, compare equal here.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (PhysicsMoveSpeedFactorComponent) component;
            return
                parent == other.parent &&
                target == other.target &&
                UnityEngine.Mathf.Abs(speedFactor - other.speedFactor) < 0.01f;
        }
        #endregion
    }
}

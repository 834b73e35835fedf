/*
 * Networked link from an entity to a dynamic environment object, given by that object's id plus a
 * position offset from it. The component is indexed by the id and serializes the id and then the
 * offset. It copies and compares itself for replication and interpolates only the offset.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    [Client]
    [Server]
    public class DynamicEnvironmentLinkComponent : IInterpolationComponent
    {
        /// <summary>
        /// The index lets systems find every entity attached to a given dynamic object.
        /// </summary>
        [EntityIndex]
        public CcgEntityId dynamicObjectId;
        
        public Vector3 offset;

        public void ReadFrom(IDataReader reader)
        {
            dynamicObjectId = CcgEntityId.ValueOf(reader.ReadUInt());
            offset = reader.ReadVector3();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(dynamicObjectId.Value);
            writer.WriteVector3(offset);
        }

        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            var startComp = (DynamicEnvironmentLinkComponent) start;
            var endComp = (DynamicEnvironmentLinkComponent) end;
            // An id cannot be blended, so it takes the end value while the offset moves linearly.
            dynamicObjectId = endComp.dynamicObjectId;
            offset = Vector3.Lerp(startComp.offset, endComp.offset, progress);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var other = (DynamicEnvironmentLinkComponent)component;
            other.dynamicObjectId = dynamicObjectId;
            other.offset = offset;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var comp = (DynamicEnvironmentLinkComponent)component;
            // A squared-length threshold of 0.0001 means offsets count as equal when they are at
            // most 0.01 apart.
            return comp.dynamicObjectId.Equals(dynamicObjectId) 
                   && (comp.offset - offset).sqrMagnitude <= 0.0001f;
        }
    }
}

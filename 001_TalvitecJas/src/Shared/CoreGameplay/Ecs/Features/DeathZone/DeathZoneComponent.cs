/*
 * Replicated meta component that describes a box or cylinder death zone by its center, size, start
 * state and id, and tests whether a point lies inside it. ReadFrom and WriteTo use the same field
 * order, and type travels as an int. CopyTo and EqualsTo let replication reuse instances and
 * compare them.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone
{
    [Meta]
    public class DeathZoneComponent : IReplicationComponent
    {
        public enum Type
        {
            Box,
            Cylinder
        }

        public Vector3 center;
        public Vector3 size;
        public Type type;
        public bool activeAtStart;
        
        /// <summary>
        /// Indexed, so GetEntitiesWithDeathZone finds meta entities by this id; more than one
        /// entity may share an id.
        /// </summary>
        [EntityIndex]
        public string id;
        
        public void ReadFrom(IDataReader reader)
        {
            center = reader.ReadVector3();
            size = reader.ReadVector3();
            type = (Type) reader.ReadInt();
            activeAtStart = reader.ReadBool();
            id = reader.ReadString();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteVector3(center);
            writer.WriteVector3(size);
            writer.WriteInt((int) type);
            writer.WriteBool(activeAtStart);
            writer.WriteString(id);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var comp = (DeathZoneComponent) component;
            comp.center = center;
            comp.size = size;
            comp.type = type;
            comp.activeAtStart = activeAtStart;
            comp.id = id;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var comp = (DeathZoneComponent) component;
            return center == comp.center
                   && size == comp.size
                   && type == comp.type
                   && activeAtStart == comp.activeAtStart
                   && id == comp.id;
        }
        
        public bool IsInsideDeathZone(Vector3 pos)
        {
            switch (type)
            {
                case Type.Box:
                    return IsInsideBox(pos, center, size);
                case Type.Cylinder:
                    return IsInsideCapsule(pos, center, size);
                default:
                    // Reached for any value outside the enum, such as an unknown int read by
                    // ReadFrom.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// size.x is a strict bound on the ToLateral length of the offset from center. size.y
        /// bounds the vertical offset inclusively on both sides, so it acts as a half-height, and
        /// size.z is unused.
        /// </summary>
        private static bool IsInsideCapsule(Vector3 pos, Vector3 center, Vector3 size)
        {
            var centerToPos = pos - center;
            return centerToPos.ToLateral().magnitude < size.x
                && -size.y <= centerToPos.y
                && centerToPos.y <= size.y;
        }

        /// <summary>
        /// size holds full extents, which are halved into half-extents, and points on the faces
        /// count as inside. Example: a center at the origin with size (4, 2, 2) accepts x from -2
        /// to 2, and y and z from -1 to 1.
        /// </summary>
        private static bool IsInsideBox(Vector3 pos, Vector3 center, Vector3 size)
        {
            var sizeX = size.x * 0.5f;
            var sizeY = size.y * 0.5f;
            var sizeZ = size.z * 0.5f;

            return pos.x <= center.x + sizeX
                && pos.x >= center.x - sizeX
                && pos.y <= center.y + sizeY
                && pos.y >= center.y - sizeY
                && pos.z <= center.z + sizeZ
                && pos.z >= center.z - sizeZ;
        }
    }
}

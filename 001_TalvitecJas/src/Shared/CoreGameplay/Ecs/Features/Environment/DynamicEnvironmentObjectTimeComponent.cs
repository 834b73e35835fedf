/*
 * Replicated running time of a dynamic environment object. It is sent as fixed-point ticks of
 * 1/10000 second and interpolated linearly on the receiving side.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    [Server]
    [Client]
    public class DynamicEnvironmentObjectTimeComponent : IInterpolationComponent
    {
        public float time;

        public void ReadFrom(IDataReader reader)
        {
            // Example: 1.23456 seconds is written as 12345 and read back as 1.2345, so values
            // survive the wire only to 0.0001 s.
            time = (float)reader.ReadUInt() / 10_000;
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt((uint)(time * 10_000));
        }

        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            var startComp = (DynamicEnvironmentObjectTimeComponent) start;
            var endComp = (DynamicEnvironmentObjectTimeComponent) end;
            time = Mathf.Lerp(startComp.time, endComp.time, progress);
        }

        public void CopyTo(IReplicationComponent component)
        {
            ((DynamicEnvironmentObjectTimeComponent)component).time = time;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var comp = (DynamicEnvironmentObjectTimeComponent)component;
            // Differences below 0.0001, one step of the wire format, count as equal.
            return Mathf.Abs(time - comp.time) < 0.0001f;
        }
    }
}

/*
 * Replicated per-actor timing (frame number, remote time and server time), sent as unsigned
 * fixed-point integers and copied or compared by the replication layer.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation
{
    [Client, Server]
    public class ClientRemoteTimeComponent : IReplicationComponent
    {
        public uint frame;
        public float time;
        public float serverTime;

        public void ReadFrom(IDataReader reader)
        {
            frame = reader.ReadUInt();
            // Times travel as uint counts of 1/10000. For example, 2.5 is sent as 25000, so
            // precision is 0.0001 and only non-negative values up to about 429496.7 fit.
            time = reader.ReadUInt() / 10000f;
            serverTime = reader.ReadUInt() / 10000f;
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(frame);
            writer.WriteUInt((uint) (time * 10000));
            writer.WriteUInt((uint) (serverTime * 10000));
        }

        public void CopyTo(IReplicationComponent component)
        {
            var copy = (ClientRemoteTimeComponent) component;
            copy.frame = frame;
            copy.time = time;
            copy.serverTime = serverTime;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (ClientRemoteTimeComponent) component;
            // serverTime is not compared; time matches within 0.00001, which is below the 0.0001
            // wire step.
            return other.frame == frame && Math.Abs(other.time - time) < 0.00001f;
        }
    }
}

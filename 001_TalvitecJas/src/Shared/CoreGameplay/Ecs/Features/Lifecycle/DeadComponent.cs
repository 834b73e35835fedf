/*
 * Replicated death record holding an optional killer and a float time, with wire encoding, copying
 * and tolerant comparison for the replication layer.
 */
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

using Talvitec.Meta.Engine.Core.Commons;

using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    [Server, Client]
    public class DeadComponent: IReplicationComponent, IComponent
    {
        public Maybe<CcgActorId> killerId;
        public float time;
        public void ReadFrom(IDataReader reader)
        {
            // Wire format: a bool flag, then the killer's int id only when the flag is true, then
            // time; WriteTo emits the same order.
            killerId = reader.ReadBool()
                ? Maybe.Some(CcgActorId.ValueOf(reader.ReadInt()))
                : Maybe<CcgActorId>.None;
            time = reader.ReadFloat();
        }

        public void WriteTo(IDataWriter writer)
        {
            if (killerId.TryGet(out var id))
            {
                writer.WriteBool(true);
                writer.WriteInt(id.Value);
            }
            else
            {
                writer.WriteBool(false);
            }

            writer.WriteFloat(time);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var dead = (DeadComponent) component;
            dead.killerId = killerId;
            dead.time = time;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var dead = (DeadComponent) component;
            // Times within 1e-3 count as equal, so a difference of 0.0005 compares equal while
            // 0.002 does not. The cast throws if given another component type.
            return dead.killerId.Equals(killerId)
                && Math.Abs(dead.time - time) < 1e-3f;
        }
    }
}

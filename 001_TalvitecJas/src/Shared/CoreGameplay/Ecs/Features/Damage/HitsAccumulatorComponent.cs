/*
 * Replicated component carrying a client's accumulated hit reports, keyed by ClientHitKey, with a
 * hit count and damage for each key. ReadFrom and WriteTo use the entry count followed by the same
 * per-entry field order, so the two must change together. CopyTo fills the target with fresh
 * holders instead of sharing them.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Client, Server]
    public class HitsAccumulatorComponent : IReplicationComponent
    {
        public Dictionary<ClientHitKey, HitsHolder> hits;

        public void ReadFrom(IDataReader reader)
        {
            // The dictionary is reused and cleared, so a read replaces its whole contents; a key
            // repeated in the stream keeps its last entry.
            hits ??= new Dictionary<ClientHitKey, HitsHolder>();
            hits.Clear();

            var size = reader.ReadInt();
            for (var i = 0; i < size; i++)
            {
                var clientFrame = reader.ReadUInt();
                var serverFrame = reader.ReadUInt();
                var sourceId = reader.ReadUInt();
                var targetId = reader.ReadUInt();
                var hitsCount = reader.ReadInt();
                var hitsDamage = reader.ReadInt();

                var key = new ClientHitKey(clientFrame, serverFrame, CcgEntityId.ValueOf(sourceId), CcgEntityId.ValueOf(targetId));
                hits[key] = new HitsHolder
                {
                    count = hitsCount,
                    damage = hitsDamage,
                };
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            // hits must be set before writing.
            writer.WriteInt(hits.Count);
            foreach (var (key, value) in hits)
            {
                writer.WriteUInt(key.ClientFrame);
                writer.WriteUInt(key.ServerFrame);
                writer.WriteUInt(key.SourceId.Value);
                writer.WriteUInt(key.TargetId.Value);
                writer.WriteInt(value.count);
                writer.WriteInt(value.damage);
            }
        }

        public void CopyTo(IReplicationComponent component)
        {
            var target = (HitsAccumulatorComponent)component;
            target.hits ??= new Dictionary<ClientHitKey, HitsHolder>();
            target.hits.Clear();
            foreach (var (key, value) in hits)
            {
                target.hits[key] = new HitsHolder
                {
                    count = value.count,
                    damage = value.damage,
                    time = value.time,
                };
            }
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            throw new JasException("Unexpected call, looks like a bug");
        }

        // Not all fields should be serialized
        public class HitsHolder
        {
            public int count;
            public int damage;
            /// <summary>
            /// time is neither written nor read, so only CopyTo carries it over; after a read it is
            /// zero.
            /// </summary>
            public float time;
        }
    }
}

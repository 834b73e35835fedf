/*
 * Replicates a list of equatable values as one field: the count is written as an int, then each
 * item goes through the write delegate, and reading clears the list and reads the same layout
 * back. Subclasses only supply the per-item read and write delegates, while copy, reset and
 * comparison work on the whole list.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public abstract class AutoReplicationList<T> : IAutoReplicationField where T : IEquatable<T>
    {
        private readonly Func<IDataReader, T> _read;
        private readonly Action<IDataWriter, T> _write;
        public List<T> list = new List<T>();

        protected AutoReplicationList(Func<IDataReader, T> read, Action<IDataWriter, T> write)
        {
            _read = read;
            _write = write;
        }

        public void ReadFrom(IDataReader reader)
        {
            list.Clear();
            // A zero or negative count leaves the list empty, because the loop never runs.
            var count = reader.ReadInt();
            for (var i = 0; i < count; i++)
            {
                var item = _read(reader);
                list.Add(item);
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(list.Count);
            for (var i = 0; i < list.Count; i++)
            {
                _write(writer, list[i]);
            }
        }

        public void CopyTo(IReplicationComponent component)
        {
            var other = ((AutoReplicationList<T>) component).list;
            other.Clear();
            other.AddRange(list);
        }

        public void Reset() => list.Clear();

        /// <summary>
        /// Lists are equal only if they have the same length and the items are pairwise Equals in
        /// order, so [1, 2] and [2, 1] differ.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component)
        {
            var other = ((AutoReplicationList<T>) component).list;

            if (other.Count != list.Count)
            {
                return false;
            }

            for (var i = 0; i < list.Count; i++)
            {
                if (!list[i].Equals(other[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}

/*
 * Provides three generic base classes for components whose data is sent over the network and
 * blended between two snapshots: an unsigned integer, an array of strings and a Vector3. Each one
 * writes its data to an IDataWriter and reads it back from an IDataReader in the same order,
 * copies its data into another component, compares with another component, and interpolates. The
 * self-referencing constraint on TComponent lets each base cast the other component to the
 * concrete type and reach its field directly. Passing a component of any other type makes these
 * casts throw InvalidCastException.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    using System.Collections.Generic;
    using Entitas;
    using Interpolation;
    using Talvitec.Jas.Shared.Exceptions;
    using Talvitec.Jas.Shared.Network.Serialization;
    using UnityEngine;

    public abstract class UintRIComponentBase<TComponent>
        : IInterpolationComponent, IReplicationComponent where TComponent : UintRIComponentBase<TComponent>
    {
        public uint value;

        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            // Both ends are lerped as floats and the result is truncated back to uint, e.g. start
            // 10, end 20, progress 0.25 gives 12.5, stored as 12; Mathf.Lerp clamps progress to
            // the range 0 to 1.
            value = (uint) Mathf.Lerp(((TComponent) start).value, ((TComponent) end).value, progress);
        }

        public void ReadFrom(IDataReader reader)
        {
            // The wire form is a single uint, so ReadFrom and WriteTo must stay symmetric for both
            // sides to decode the same stream.
            value = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(this.value);
        }

        public void CopyTo(IReplicationComponent component)
        {
            ((TComponent) component).value = value;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            // Equality is decided by the value alone, so the sender can skip components whose
            // value has not changed.
            return (((TComponent) component).value == value);
        }
    }

    public abstract class StringArrayRIComponentBase<TComponent>
        : IInterpolationComponent, IReplicationComponent where TComponent : StringArrayRIComponentBase<TComponent>
    {
        public string[] values;

        public virtual void ReadFrom(IDataReader reader)
        {
            // The wire form is an int count followed by that many strings; a negative count is
            // rejected rather than read as an array length.
            var count = reader.ReadInt();
            if (count < 0)
            {
                throw new JasException("Invalid string array length (count=" + count + ")");
            }

            var read = new List<string>();

            for (var i = 0; i < count; i++)
            {
                read.Add(reader.ReadString());
            }

            // A count of zero yields a zero-length array, not null.
            values = read.ToArray();
        }

        public virtual void WriteTo(IDataWriter writer)
        {
            // Mirrors ReadFrom: the length goes first, then each string in order.
            writer.WriteInt(values.Length);
            foreach (var t in values)
            {
                writer.WriteString(t);
            }
        }

        public virtual void CopyTo(IReplicationComponent component)
        {
            var componentBase = (StringArrayRIComponentBase<TComponent>) component;
            // A new array is given to the target, so later changes to either array's slots do not
            // show up in the other component.
            componentBase.values = new string[values.Length];
            values.CopyTo(componentBase.values, 0);
        }

        public virtual bool EqualsTo(IReplicationComponent component)
        {
            var componentBase = (StringArrayRIComponentBase<TComponent>) component;

            // Arrays of different length differ without comparing any elements.
            if (componentBase.values.Length != values.Length)
            {
                return false;
            }

            for (int i = 0; i < values.Length; i++)
            {
                // string.Equals(string) is an ordinal, case-sensitive comparison; the first
                // differing slot ends the loop.
                if (!values[i].Equals(componentBase.values[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Strings cannot be blended, so start and progress are ignored and the result snaps to a
        /// fresh copy of end's values.
        /// </summary>
        public virtual void Interpolate(IComponent start, IComponent end, float progress)
        {
            var componentBase = (StringArrayRIComponentBase<TComponent>) end;
            values = new string[componentBase.values.Length];
            componentBase.values.CopyTo(values, 0);
        }
    }

    public abstract class Vector3RIComponentBase<TComponent>
        : IInterpolationComponent, IReplicationComponent where TComponent : Vector3RIComponentBase<TComponent>
    {
        public UnityEngine.Vector3 value;

        public virtual void Interpolate(IComponent start, IComponent end, float progress)
        {
            // Vector3.Lerp clamps progress, e.g. (0,0,0) to (10,0,0) at 0.3 gives (3,0,0) and at
            // 1.5 gives (10,0,0); the method is virtual so a subclass can replace the blending.
            value = Vector3.Lerp(
                ((TComponent) start).value,
                ((TComponent) end).value,
                progress
            );
        }

        public void ReadFrom(IDataReader reader)
        {
            value = reader.ReadVector3();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteVector3(value);
        }

        public void CopyTo(IReplicationComponent component)
        {
            ((TComponent) component).value = value;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            // Vector3.Equals compares the components exactly, unlike Unity's approximate ==
            // operator.
            return ((TComponent) component).value.Equals(value);
        }
    }
}

/*
 * Base for components replicated as a rotation. The rotation is packed on the wire with NetStack's
 * smallest-three quantization at QuaternionPrecision and interpolated with Quaternion.Lerp.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.Network.Serialization;
using NetStack.Quantization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public abstract class QuaternionRIComponentBase<TComponent> : IInterpolationComponent
        where TComponent : QuaternionRIComponentBase<TComponent>
    {
        /// <summary>
        /// Bit precision passed to both Quantize and Dequantize, so reading and writing use the
        /// same value.
        /// </summary>
        private const int QuaternionPrecision = 12;
        public Quaternion value;

        public void ReadFrom(IDataReader reader)
        {
            // The four uints are read in the same m, a, b, c order that WriteTo writes them.
            var m = reader.ReadUInt();
            var a = reader.ReadUInt();
            var b = reader.ReadUInt();
            var c = reader.ReadUInt();
            var quantized = new QuantizedQuaternion(m, a, b, c);
            value = SmallestThree.Dequantize(quantized, QuaternionPrecision);
        }

        public void WriteTo(IDataWriter writer)
        {
            var packed = SmallestThree.Quantize(value, QuaternionPrecision);
            writer.WriteUInt(packed.m);
            writer.WriteUInt(packed.a);
            writer.WriteUInt(packed.b);
            writer.WriteUInt(packed.c);
        }

        public void Interpolate(Entitas.IComponent start, Entitas.IComponent end, float progress)
        {
            value = Quaternion.Lerp(((TComponent) start).value, ((TComponent) end).value, progress);
        }

        public void CopyTo(IReplicationComponent component)
        {
            ((TComponent) component).value = value;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            // Equals compares the four components exactly, unlike Quaternion's == operator, which
            // accepts nearly equal rotations.
            return ((TComponent) component).value.Equals(value);
        }
    }
}

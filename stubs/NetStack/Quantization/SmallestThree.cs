// Stand-in for NetStack.Quantization.SmallestThree: packs a unit quaternion as the index of its largest component and
// the other three, each within +-1/sqrt(2), quantized to the given bits; the largest is rebuilt from unit length.
using System;
using UnityEngine;

namespace NetStack.Quantization
{
    public static class SmallestThree
    {
        private const float Range = 0.70710678118f;

        public static QuantizedQuaternion Quantize(Quaternion quaternion, int bitsPerElement = 12)
        {
            var q = Quaternion.Normalize(quaternion);
            var largest = 0;
            for (var i = 1; i < 4; i++)
                if (Math.Abs(q[i]) > Math.Abs(q[largest])) largest = i;
            var sign = q[largest] < 0f ? -1f : 1f;
            var max = (float)((1 << bitsPerElement) - 1);
            var packed = new uint[3];
            for (int i = 0, j = 0; i < 4; i++)
            {
                if (i == largest) continue;
                var normalized = Mathf.Clamp(q[i] * sign / Range, -1f, 1f);
                packed[j++] = (uint)Math.Round((normalized + 1f) * 0.5f * max);
            }
            return new QuantizedQuaternion((uint)largest, packed[0], packed[1], packed[2]);
        }

        public static Quaternion Dequantize(QuantizedQuaternion data, int bitsPerElement = 12)
        {
            var max = (float)((1 << bitsPerElement) - 1);
            float Unpack(uint v) => (v / max * 2f - 1f) * Range;
            var a = Unpack(data.a);
            var b = Unpack(data.b);
            var c = Unpack(data.c);
            var d = (float)Math.Sqrt(Math.Max(0f, 1f - a * a - b * b - c * c));
            switch (data.m)
            {
                case 0: return new Quaternion(d, a, b, c);
                case 1: return new Quaternion(a, d, b, c);
                case 2: return new Quaternion(a, b, d, c);
                case 3: return new Quaternion(a, b, c, d);
                default: throw new FormatException("Invalid largest-component index " + data.m);
            }
        }
    }
}

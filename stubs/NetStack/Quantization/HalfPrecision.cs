// Stand-in for NetStack.Quantization.HalfPrecision: floats to and from IEEE 754 half precision (16 bits).
using System;

namespace NetStack.Quantization
{
    public static class HalfPrecision
    {
        public static ushort Quantize(float value) => BitConverter.HalfToUInt16Bits((Half)value);

        public static float Dequantize(ushort value) => (float)BitConverter.UInt16BitsToHalf(value);
    }
}

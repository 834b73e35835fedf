// Stand-in for NetStack.Quantization.QuantizedQuaternion: a rotation packed by SmallestThree (index of the largest
// component and the other three, quantized).
namespace NetStack.Quantization
{
    public struct QuantizedQuaternion
    {
        public uint m;
        public uint a;
        public uint b;
        public uint c;

        public QuantizedQuaternion(uint m, uint a, uint b, uint c)
        {
            this.m = m;
            this.a = a;
            this.b = b;
            this.c = c;
        }
    }
}

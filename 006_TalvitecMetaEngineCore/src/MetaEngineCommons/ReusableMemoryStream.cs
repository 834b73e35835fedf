using System.IO;

namespace Talvitec.Meta.Engine.Commons
{
    /// <summary>
    /// A memory stream over a fixed buffer that stays open when disposed (for example by a
    /// CryptoStream wrapped around it), so the same stream and buffer serve call after call.
    /// </summary>
    public sealed class ReusableMemoryStream : MemoryStream
    {
        public ReusableMemoryStream(byte[] buffer) : base(buffer, 0, buffer.Length, true, true)
        {
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}

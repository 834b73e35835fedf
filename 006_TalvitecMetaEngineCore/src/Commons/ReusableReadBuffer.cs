/*
 * Gives each thread one lazily created 10 MiB byte array and returns that same array on every
 * later call from the thread. The contents are never cleared, so a caller must finish with it
 * before other code on the same thread calls Get.
 */
namespace Talvitec.Meta.Engine.Core.Commons
{
    public static class ReusableReadBuffer
    {
        const int ReusableBytesReadBuffSize = 10 * 1024 * 1024;
        
        [System.ThreadStatic]
        static byte[] _reusableBytesReadBuff;
        
        public static byte[] Get()
        {
            var buffer = _reusableBytesReadBuff;
            if (buffer is null)
            {
                buffer = new byte[ReusableBytesReadBuffSize];
                _reusableBytesReadBuff = buffer;
            }
            return buffer;
        }
    }
}

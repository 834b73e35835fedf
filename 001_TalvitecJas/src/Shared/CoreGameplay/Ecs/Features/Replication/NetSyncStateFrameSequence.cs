/*
 * Hands out consecutive frame numbers starting at 0; each Next call returns the current number and
 * then increments it.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class NetSyncStateFrameSequence
    {
        private uint _next;

        public uint Next()
        {
            var next = _next;
            _next += 1;
            return next;
        }
    }
}

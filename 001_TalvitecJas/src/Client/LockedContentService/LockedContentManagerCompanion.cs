/*
 * Extension giving the inverse of IsUnlocked, so callers can ask whether content is locked.
 */
using Talvitec.Jas.Client.LockedContentService;

namespace Talvitec.Jas.Client.LockedContentService
{
    public static class LockedContentManagerCompanion
    {
        public static bool IsLocked(this ILockedContentManager manager, LockableContent content)
        {
            return !manager.IsUnlocked(content);
        }
    }
}

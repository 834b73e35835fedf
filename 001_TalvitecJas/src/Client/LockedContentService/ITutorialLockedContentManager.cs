/*
 * Extends the lock check with unlocking a single content item or all of them.
 */
namespace Talvitec.Jas.Client.LockedContentService
{
    public interface ITutorialLockedContentManager : ILockedContentManager
    {
        void Unlock(LockableContent content);
        void UnlockAll();
    }
}

/*
 * Answers whether a given LockableContent item is unlocked.
 */
namespace Talvitec.Jas.Client.LockedContentService
{
    public interface ILockedContentManager
    {
        bool IsUnlocked(LockableContent content);
    }
}

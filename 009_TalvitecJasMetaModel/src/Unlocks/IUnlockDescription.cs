/*
 * Anything unlockable that exposes the Requirements needed to unlock it.
 */
namespace Talvitec.Jas.Meta.Model.Unlocks
{
    public interface IUnlockDescription
    {
        Requirements Requirements { get; }
    }
}

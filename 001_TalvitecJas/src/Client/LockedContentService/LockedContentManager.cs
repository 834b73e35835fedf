/*
 * Composite lock check: content is unlocked only when every inner manager agrees, so one locked
 * answer locks it. With an empty collection, All returns true and everything is unlocked.
 */
using System.Collections.Generic;
using System.Linq;

namespace Talvitec.Jas.Client.LockedContentService
{
    public sealed class LockedContentManager : ILockedContentManager
    {
        private readonly IReadOnlyCollection<ILockedContentManager> _lockedContentManagers;

        public LockedContentManager(IReadOnlyCollection<ILockedContentManager> lockedContentManagers)
        {
            _lockedContentManagers = lockedContentManagers;
        }
        
        public bool IsUnlocked(LockableContent content)
        {
            return _lockedContentManagers.All(manager => manager.IsUnlocked(content));
        }
    }
}

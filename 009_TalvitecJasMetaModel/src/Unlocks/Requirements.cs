/*
 * Ordered list of requirements applied through an IUnlocker, with Empty as the shared instance for
 * no requirements.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Unlocks {
  public sealed class Requirements {
    public static readonly Requirements Empty = new Requirements(System.Array.Empty<IRequirement>());

    public readonly IReadOnlyList<IRequirement> Entries;

    public Requirements(IReadOnlyList<IRequirement> entries) {
      Entries = entries;
    }

    /// <summary>
    /// Stops at the first locked entry; an empty list is never locked.
    /// </summary>
    public bool IsLocked(IUnlocker unlocker) {
      for(var i = 0; i < Entries.Count; i++) {
        if(unlocker.IsLocked(Entries[i]))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Runs in list order, and an exception stops the loop with earlier entries already applied.
    /// Raw extraction puts level requirements before price, so a failing level check throws before
    /// any withdrawal.
    /// </summary>
    public void Unlock(IUnlocker unlocker) {
      for(var i = 0; i < Entries.Count; i++)
        unlocker.Unlock(Entries[i]);
    }

    public bool IsLocked(IUnlocker unlocker, bool onlyStaticRequirements) {
      for(var i = 0; i < Entries.Count; i++)
        if(!onlyStaticRequirements || Entries[i].IsStatic)
          if(unlocker.IsLocked(Entries[i]))
            return true;
      return false;
    }

    public bool IsEmpty => Entries.Count == 0;
  }
}

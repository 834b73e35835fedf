/*
 * Faction level requirement: the named faction's Level must be at least Value. Unlock changes
 * nothing; it throws only while the level is short. For example, with Value 2 and a faction Level
 * of 1 the requirement is locked and Unlock throws.
 */
using Talvitec.Jas.Meta.Model.Progressions;

namespace Talvitec.Jas.Meta.Model.Unlocks {
  public sealed class FactionLevelRequirement : IRequirement<AccountProgression> {
    public readonly Faction Faction;
    public readonly int     Value;

    public FactionLevelRequirement(Faction faction, int value) {
      Faction = faction;
      Value   = value;
    }

    public bool IsStatic => true;

    public bool IsLocked(AccountProgression context) {
      // Looks the faction up on every call, so each call reflects the current progression.
      return context.Factions[Faction].Level < Value;
    }

    public void Unlock(AccountProgression context) {
      if(!IsLocked(context))
        return;

      var currentLevel = context.Factions[Faction].Level;
      throw new System.InvalidOperationException(
          $"Current {Faction} faction level ({currentLevel}) is less than required ({Value})");
    }

    public void Accept(IRequirementVisitor visitor) {
      visitor.Visit(this);
    }

    public T Accept<T>(IRequirementVisitor<T> visitor) {
      return visitor.Visit(this);
    }
  }
}

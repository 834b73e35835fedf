/*
 * Account level requirement, where the level is the number of account progression entries. Unlock
 * changes nothing: it returns while the requirement is met and throws while the level is short.
 */
using Talvitec.Jas.Meta.Model.Progressions;

namespace Talvitec.Jas.Meta.Model.Unlocks {
  public sealed class AccountLevelRequirement : IRequirement<AccountProgression> {
    
    public readonly int Value;

    public AccountLevelRequirement(int value) {
      Value = value;
    }

    public bool IsStatic => true;

    public bool IsLocked(AccountProgression context) {
      // With Value 3, two entries means locked and three means unlocked.
      return context.Entries.Count < Value;
    }

    public void Unlock(AccountProgression context) {
      if(!IsLocked(context))
        return;

      var currentLevel = context.Entries.Count;
      throw new System.InvalidOperationException(
          $"Current account level ({currentLevel}) is less than required ({Value})");
    }

    public void Accept(IRequirementVisitor visitor) {
      visitor.Visit(this);
    }

    public T Accept<T>(IRequirementVisitor<T> visitor) {
      return visitor.Visit(this);
    }
  }
}

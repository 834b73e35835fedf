/*
 * Applies requirements to one player through double dispatch. Each requirement's Accept calls back
 * the Visit that matches its concrete type, and that Visit passes the player's matching state:
 * account progression for level requirements, the wallet for price. IsLocked and Unlock pick the
 * boolean or the void visitor by casting this.
 */
namespace Talvitec.Jas.Meta.Model.Unlocks {
  public sealed class JasUnlocker
      : IUnlocker
      , IRequirementVisitor
      , IRequirementVisitor<bool>
  {
    private readonly JasPlayer _player;

    public JasUnlocker(JasPlayer player) {
      _player = player;
    }

    public bool IsLocked(IRequirement requirement) {
      // The cast picks the Accept overload that returns a value.
      return requirement.Accept((IRequirementVisitor<bool>) this);
    }

    public void Unlock(IRequirement requirement) {
      requirement.Accept((IRequirementVisitor) this);
    }

    public void Visit(AccountLevelRequirement requirement) {
      requirement.Unlock(_player.AccountProgression);
    }

    public void Visit(FactionLevelRequirement requirement) {
      requirement.Unlock(_player.AccountProgression);
    }

    public void Visit(PriceRequirement requirement) {
      requirement.Unlock(_player.Wallet);
    }

    /// <summary>
    /// Explicit implementations are needed because these share parameter types with the void Visit
    /// methods and C# cannot overload by return type alone.
    /// </summary>
    bool IRequirementVisitor<bool>.Visit(AccountLevelRequirement requirement) {
      return requirement.IsLocked(_player.AccountProgression);
    }

    bool IRequirementVisitor<bool>.Visit(FactionLevelRequirement requirement) {
      return requirement.IsLocked(_player.AccountProgression);
    }

    bool IRequirementVisitor<bool>.Visit(PriceRequirement requirement) {
      return requirement.IsLocked(_player.Wallet);
    }
  }
}

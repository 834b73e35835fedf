/*
 * Price requirement: it always reports locked and is not static. Unlock withdraws the price from
 * the wallet using the stored move reason.
 */
using Talvitec.Jas.Meta.Model.Wallets;

namespace Talvitec.Jas.Meta.Model.Unlocks {
  public sealed class PriceRequirement : IRequirement<JasWallet> {
    private readonly ICurrencyMoveReason _currencyMoveReason;

    public readonly Price Value;

    public PriceRequirement(Price value, ICurrencyMoveReason currencyMoveReason) {
      Value = value;
      _currencyMoveReason = currencyMoveReason;
    }

    /// <summary>
    /// Non-static, so Requirements.IsLocked with onlyStaticRequirements true skips it.
    /// </summary>
    public bool IsStatic => false;

    public bool IsLocked(JasWallet context) {
      // Always locked, so Requirements.IsLocked without the static filter returns true whenever a
      // price is among the entries.
      return true;
    }

    public void Unlock(JasWallet context) {
      context.Withdraw(Value.Currency, Value.Amount, _currencyMoveReason);
    }

    public void Accept(IRequirementVisitor visitor) {
      visitor.Visit(this);
    }

    public T Accept<T>(IRequirementVisitor<T> visitor) {
      return visitor.Visit(this);
    }
  }
}

/*
 * Unlock requirements using double dispatch. Each requirement accepts either a void visitor or a
 * value-returning visitor covering account level, faction level and price requirements. The
 * generic form checks and performs its unlock against a context.
 */
namespace Talvitec.Jas.Meta.Model.Unlocks
{
    public interface IRequirement
    {
        bool IsStatic { get; }

        void Accept(IRequirementVisitor visitor);

        T Accept<T>(IRequirementVisitor<T> visitor);
    }

    public interface IRequirementVisitor
    {
        void Visit(AccountLevelRequirement requirement);

        void Visit(FactionLevelRequirement requirement);

        void Visit(PriceRequirement requirement);
    }

    /// <summary>
    /// The out variance lets a visitor of a derived result type serve as a visitor of a base result
    /// type.
    /// </summary>
    public interface IRequirementVisitor<out T>
    {
        T Visit(AccountLevelRequirement requirement);

        T Visit(FactionLevelRequirement requirement);

        T Visit(PriceRequirement requirement);
    }

    public interface IRequirement<in TContext> : IRequirement
    {
        bool IsLocked(TContext context);

        void Unlock(TContext context);
    }
}

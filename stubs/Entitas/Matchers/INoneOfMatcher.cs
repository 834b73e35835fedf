// Stand-in for Entitas.INoneOfMatcher<TEntity>: a matcher whose none-of set is given (the end of a chain).
namespace Entitas
{
    public interface INoneOfMatcher<TEntity> : ICompoundMatcher<TEntity> where TEntity : class, IEntity
    {
    }
}

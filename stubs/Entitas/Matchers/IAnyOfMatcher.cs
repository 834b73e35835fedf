// Stand-in for Entitas.IAnyOfMatcher<TEntity>: a matcher that may still take a none-of set.
namespace Entitas
{
    public interface IAnyOfMatcher<TEntity> : INoneOfMatcher<TEntity> where TEntity : class, IEntity
    {
        INoneOfMatcher<TEntity> NoneOf(params int[] indices);

        INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers);
    }
}

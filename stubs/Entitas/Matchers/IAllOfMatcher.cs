// Stand-in for Entitas.IAllOfMatcher<TEntity>: a matcher that may still take an any-of and a none-of set.
namespace Entitas
{
    public interface IAllOfMatcher<TEntity> : IAnyOfMatcher<TEntity> where TEntity : class, IEntity
    {
        IAnyOfMatcher<TEntity> AnyOf(params int[] indices);

        IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers);
    }
}

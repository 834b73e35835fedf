// Stand-in for Entitas.ICompoundMatcher<TEntity>: a matcher made of all-of, any-of and none-of index sets.
namespace Entitas
{
    public interface ICompoundMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] allOfIndices { get; }
        int[] anyOfIndices { get; }
        int[] noneOfIndices { get; }
    }
}

// Stand-in for Entitas.ContextExtension: context.GetEntities(matcher), the members of the matcher's group.
namespace Entitas
{
    public static class ContextExtension
    {
        public static TEntity[] GetEntities<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher) where TEntity : class, IEntity
        {
            return context.GetGroup(matcher).GetEntities();
        }
    }
}

/*
 * Marks an entity for destruction after a delay, with extension helpers that set or reset that
 * delay.
 */
using Entitas;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    [Server, Client, Debug]
    public class DestroyComponent : IComponent
    {
        public float delay;
    }

    public static class DestroyCompanion
    {
        /// <summary>
        /// An existing delay is replaced, not shortened, so calling again restarts the countdown
        /// from the new value.
        /// </summary>
        public static void DestroyAfter<TEntity>(this TEntity entity, float delay) where TEntity: IDestroyEntity
        {
            if (entity.hasDestroy)
            {
                entity.destroy.delay = delay;
            }
            else
            {
                entity.AddDestroy(delay);
            }
        }

        public static void DestroyImmediately<TEntity>(this TEntity entity) where TEntity : IDestroyEntity
        {
            entity.DestroyAfter(0);
        }
    }
}

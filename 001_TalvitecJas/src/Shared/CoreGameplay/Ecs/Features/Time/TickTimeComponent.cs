/*
 * Tick timer state, holding the accumulated time and the tick period, plus helpers that start a
 * timer from zero and stop it by removing the timer and any pending tick count.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    [Client]
    [Server]
    public class TickTimeComponent : IComponent
    {
        public float time;
        public float duration;
    }

    public static class TickTimeCompanion
    {
        /// <summary>
        /// Entitas throws if a tick timer is already present, so call StopTick before restarting a
        /// timer.
        /// </summary>
        public static void StartTick(this ServerEntity entity, float tickDuration)
        {
            entity.AddTickTime(0, tickDuration);
        }
        
        public static void StopTick(this ServerEntity entity)
        {
            // Both removals are guarded, so StopTick can be called on an entity that has neither
            // component.
            if (entity.hasTickTime)
            {
                entity.RemoveTickTime();
            }
            
            if (entity.hasTicks)
            {
                entity.RemoveTicks();
            }
        }
    }
}

/*
 * Counts down cooldown timers each Execute by the frame's elapsed time. Every simple cooldown
 * loses dt and is removed once it reaches zero. For multiple cooldowns, the delay is clamped at
 * zero and each charge timer ticks; expired timers are swap-removed, and the component is removed
 * when its last timer expires. Removals are gathered in one reused list and done after each loop,
 * so the group is not changed while it is being enumerated.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns
{
    public class CooldownSystem<TContext, TEntity> : IExecuteSystem
        where TContext : IContext<TEntity>
        where TEntity :
        class, IEntity,
        ISimpleCooldownEntity,
        IMultipleCooldownEntity,
        ICooldownDescriptionEntity
    {
        private readonly ITimeService _time;
        private readonly IGroup<TEntity> _simpleCooldownEntities;
        private readonly IGroup<TEntity> _multipleCooldownEntities;
        /// <summary>
        /// A scratch list shared by both passes; it is cleared at the end of each pass, so it is
        /// empty between them.
        /// </summary>
        private readonly List<TEntity> _obsoleteCooldowns = new List<TEntity>();

        public CooldownSystem(
            TContext context,
            IMatcher<TEntity> simpleCooldownsMatcher,
            IMatcher<TEntity> multipleCooldownsMatcher,
            ITimeService time
        )
        {
            _time = time;
            _simpleCooldownEntities = context.GetGroup(simpleCooldownsMatcher);
            _multipleCooldownEntities = context.GetGroup(multipleCooldownsMatcher);
        }

        public void Execute()
        {
            // The same dt drives both passes in one frame.
            float dt = _time.TimeSinceLastFrameSeconds;
            
            ProcessSimpleCooldowns(dt);
            ProcessMultipleCooldowns(dt);
        }
        
        private void ProcessSimpleCooldowns(float dt)
        {
            foreach (var entity in _simpleCooldownEntities)
            {
                SimpleCooldownComponent component = entity.simpleCooldown;
                component.currentTime -= dt;

                // Reaching exactly zero also expires. For example, 0.05 with dt 0.1 becomes -0.05
                // and the component is removed this frame.
                if (component.currentTime <= 0f)
                {
                    _obsoleteCooldowns.Add(entity);
                }
            }

            foreach (var entity in _obsoleteCooldowns)
            {
                entity.RemoveSimpleCooldown();
            }

            _obsoleteCooldowns.Clear();
        }

        private void ProcessMultipleCooldowns(float dt)
        {
            foreach (var entity in _multipleCooldownEntities)
            {
                MultipleCooldownComponent component = entity.multipleCooldown;
                // The count is cached and decremented on each swap-removal, so the loop bound
                // follows the shrinking list.
                int count = component.timeToExpire.Count;
                int i = 0;
                // Clamped at zero; for example, 0.03 - 0.05 gives 0.
                component.delay = Mathf.Max(0f, component.delay - dt);
                while (i < count)
                {
                    float cooldownTime = component.timeToExpire[i] - dt;
                    if (cooldownTime <= 0f)
                    {
                        // When the only remaining timer expires, the whole component is removed
                        // instead of leaving an empty list.
                        if (count == 1)
                        {
                            _obsoleteCooldowns.Add(entity);
                            break;
                        }

                        // Swap-remove: the last timer moves into slot i and i stays the same, so
                        // the moved timer is still ticked this frame. For example, [0.05, 3, 7]
                        // with dt 0.1 becomes [7, 3], then [6.9, 2.9].
                        count--;
                        component.timeToExpire[i] = component.timeToExpire[count];
                        component.timeToExpire.RemoveAt(count);
                    }
                    else
                    {
                        component.timeToExpire[i] = cooldownTime;
                        i++;

                        // If cooldown is sequential, we should decrease only first timer.
                        if (entity.hasCooldownDescription)
                        {
                            // An expired timer does not trigger this break, so a timer moved into
                            // its slot still ticks. For example, sequential [0.05, 3] with dt 0.1
                            // ends as [2.9].
                            if (entity.cooldownDescription.value is MultipleCooldownDescription description && description.IsSequential)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Removal is deferred until after the group has been iterated.
            foreach (var entity in _obsoleteCooldowns)
            {
                entity.RemoveMultipleCooldown();
            }

            _obsoleteCooldowns.Clear();
        }
    }
}

/*
 * Extension methods that start, check and measure cooldowns on entities, plus a visitor that turns
 * a cooldown description into live cooldown components. Calling PutOnCooldown with no time sends
 * the entity's CooldownDescription through a per-thread CooldownActivationVisitor. The visitor
 * then sets SimpleCooldown, adds one charge timer to MultipleCooldown, or flips the toggle state
 * and sets a SimpleCooldown for the new side. IsRestrictedWithCooldown, HasCooldown and
 * GetFullExpireTime only read those same components, which CooldownSystem counts down each frame.
 * The visitor's entity field is shared state: it is set just before Accept and cleared right
 * after.
 */
using Entitas;
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns
{
    public static class Cooldown
    {
        /// <summary>
        /// Each thread gets its own cached visitor, so calls on different threads never overwrite
        /// each other's entity field. The field starts null on every thread, and the visitor is
        /// created lazily on first use below.
        /// </summary>
        [ThreadStatic]
        private static CooldownActivationVisitor _cooldownActivationVisitor;

        /// <summary>
        /// True only when the entity has a description and that description is the toggle kind.
        /// </summary>
        public static bool IsToggleActivation(this ServerEntity entity)
        {
            return entity.hasCooldownDescription && entity.cooldownDescription.value is ToggleCooldownDescription;
        }

        /// <summary>
        /// Just put an entity on cooldown
        /// </summary>
        /// <param name="cooldownTime">fixed time</param>
        public static void PutOnCooldown(this ServerEntity entity, float cooldownTime)
        {
            // GetOrAdd reuses an existing component, so calling this again restarts the timer.
            // Setting both fields starts the countdown full; for example, 5 gives currentTime 5
            // and fullTime 5.
            var simpleCooldown = entity.GetOrAdd<SimpleCooldownComponent>();
            simpleCooldown.currentTime = cooldownTime;
            simpleCooldown.fullTime = cooldownTime;
        }

        /// <summary>
        /// Same as <code>PutOnCooldown(TEntity, float)</code>, but cooldown time will
        /// be auto-extracted from CooldownDescription component
        /// </summary>
        public static void PutOnCooldown(this ServerEntity entity)
        {
            // An entity without a description is left unchanged, with no error.
            if (!entity.hasCooldownDescription)
            {
                return;
            }

            var visitor = _cooldownActivationVisitor ?? (_cooldownActivationVisitor = new CooldownActivationVisitor());

            // The entity is bound before Accept because every Visit method reads it. The finally
            // block unbinds it, so the cached visitor never keeps the entity, even when Accept
            // throws.
            visitor.entity = entity;
            try
            {
                entity.cooldownDescription.value.Accept(visitor);
            }
            finally
            {
                visitor.entity = null;
            }
        }

        /// <summary>
        /// Same as below, but expects cooldown provider to be an entity
        /// </summary>
        public static bool IsRestrictedWithCooldown<TEntity>(
            this TEntity entity
        ) where TEntity :
            class, IEntity,
            ISimpleCooldownEntity,
            IMultipleCooldownEntity,
            ICooldownDescriptionEntity
            =>
            IsRestrictedWithCooldown(entity, entity);

        /// <summary>
        /// Checks whether entity with cooldown is restricted to use because of having actual cooldown instance or not.
        /// Reports true to following requests: if AbilityEntity has SimpleCooldown, if AbilityEntity has MultipleCooldown
        /// with zero delay AND amount of already put on cooldown charges is equal to amount of ability charges
        /// (which is configured via CooldownDescription)
        /// </summary>
        /// <param name="entity">Entity with actual cooldown</param>
        /// <param name="cooldownDescriptionProvider">Entity, which holds cooldown configuration</param>
        /// <typeparam name="TEntity">Current Cooldown entity type</typeparam>
        public static bool IsRestrictedWithCooldown<TEntity, TCooldownDescriptionProvider>(
            this TEntity entity,
            TCooldownDescriptionProvider cooldownDescriptionProvider
        ) where TEntity :
            class, IEntity,
            ISimpleCooldownEntity,
            IMultipleCooldownEntity,
            ICooldownDescriptionEntity
            where TCooldownDescriptionProvider :
            class, IEntity,
            ICooldownDescriptionEntity
        {
            // Any simple cooldown restricts use, whatever time it has left.
            if (entity.hasSimpleCooldown)
            {
                return true;
            }

            if (entity.hasMultipleCooldown)
            {
                var multipleCooldown = entity.multipleCooldown;

                // While the delay is above 0.01 the entity is restricted, even if charges remain.
                // A delay of 0.01 or less counts as elapsed.
                if (multipleCooldown.delay > 0.01f)
                {
                    return true;
                }

                // The entity's own description wins over the provider's. Either way, the cast
                // needs the description to be the multiple kind.
                MultipleCooldownDescription description = entity.hasCooldownDescription
                    ? (MultipleCooldownDescription) entity.cooldownDescription.value
                    : (MultipleCooldownDescription) cooldownDescriptionProvider.cooldownDescription.value;
                // Restricted only when the number of running timers equals StackSize. For example,
                // StackSize 3 with 2 timers gives 2 != 3, so the result is false and one charge is
                // left.
                return multipleCooldown.timeToExpire.Count == description.StackSize;
            }

            return false;
        }

        /// <summary>
        /// True with either component present, whatever its delay or timer count.
        /// </summary>
        public static bool HasCooldown<TEntity>(this TEntity entity) where TEntity:
            class, IEntity,
            ISimpleCooldownEntity,
            IMultipleCooldownEntity
            =>
            entity.hasSimpleCooldown || entity.hasMultipleCooldown;

        /// <summary>
        /// Gets max of simple and multiple cooldown expire times
        /// </summary>
        public static float GetFullExpireTime<TEntity>(this TEntity entity) where TEntity :
            class, IEntity,
            ISimpleCooldownEntity,
            IMultipleCooldownEntity
        {
            // Starts at 0, so an entity with no cooldown returns 0.
            float time = 0f;
            if (entity.hasSimpleCooldown)
            {
                time = entity.simpleCooldown.currentTime;
            }

            if (entity.hasMultipleCooldown)
            {
                var multipleCooldown = entity.multipleCooldown;
                // Takes the largest of all charge timers and the simple time. For example, simple
                // 2.0 with timers [1.5, 4.0] returns 4.0.
                foreach (float t in multipleCooldown.timeToExpire)
                {
                    time = Math.Max(time, t);
                }
            }

            return time;
        }
    }

    /// <summary>
    /// Callers must set entity before Accept; every Visit method works on it.
    /// </summary>
    public sealed class CooldownActivationVisitor : ICooldownDescriptionVisitor<Unit>
    {
        public ServerEntity entity;

        public Unit Visit(SimpleCooldownDescription cooldown)
        {
            // Replace sets both current and full time, so an active simple cooldown restarts from
            // the full value.
            entity.ReplaceSimpleCooldown(cooldown.CooldownTime, cooldown.CooldownTime);
            return Unit.Instance;
        }

        public Unit Visit(MultipleCooldownDescription cooldown)
        {
            MultipleCooldownComponent multipleCooldown;
            if (entity.hasMultipleCooldown)
            {
                multipleCooldown = entity.multipleCooldown;
            }
            else
            {
                // A new component is created through the context's component index and added under
                // the same index.
                multipleCooldown = entity.CreateComponent<MultipleCooldownComponent>(ServerComponentsLookup.MultipleCooldown);
                entity.AddComponent(ServerComponentsLookup.MultipleCooldown, multipleCooldown);
                // The list is allocated only when null, so a created component that already has a
                // list keeps it.
                multipleCooldown.timeToExpire ??= new List<float>();
            }
            // Each activation adds one charge timer, and the delay is overwritten each time. For
            // example, CooldownTime 10 and Delay 0.5 used twice gives two timers starting at 10
            // and a delay of 0.5 again.
            multipleCooldown.timeToExpire.Add(cooldown.CooldownTime);
            multipleCooldown.delay = cooldown.Delay;

            return Unit.Instance;
        }

        public Unit Visit(ToggleCooldownDescription cooldown)
        {
            // The current toggle state picks which of the two times is applied.
            ReplaceToggleTimer(cooldown, entity.isToggleCooldownState);
            return Unit.Instance;
        }

        private void ReplaceToggleTimer(ToggleCooldownDescription cooldown, bool state)
        {
            // When the state is false, the enable time is used; otherwise the disable time is
            // used. For example, with OnEnable 1 and OnDisable 5, the first use gives 1s and sets
            // the state true, and the next use gives 5s and sets it false.
            if (!state)
            {
                float time = cooldown.CooldownTimeOnEnable;
                entity.ReplaceSimpleCooldown(time, time);
            }
            else
            {
                float time2 = cooldown.CooldownTimeOnDisable;
                entity.ReplaceSimpleCooldown(time2, time2);
            }

            // The state flips on each activation, so the next call uses the other time.
            entity.isToggleCooldownState = !state;
        }
    }
}

/*
 * Behavior-tree action that picks targets for the AI. Each update first keeps the current target
 * while the keep-timeout runs and that target still exists on the server and is not dead.
 * Otherwise it runs a single-target resolver, storing the first result in targetId and restarting
 * the timeout, and a multiple-target resolver, copying all results into the entity's
 * AimMultipleTargetsComponent. Both resolvers share one per-thread scratch list that is emptied
 * after each use, and the task succeeds if either finds anything.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
    [UsedImplicitly]
    public class AiResolveTargetAction : AiEcsActionBase
    {
        [UsedImplicitly]
        public SharedUInt targetId;
        
        [UsedImplicitly]
        public SharedFloat seekRadius;
        
        [UsedImplicitly]
        public AiTargetResolver targetResolver;
        
        [UsedImplicitly]
        public AiTargetResolver multipleTargetResolver;
        
        [UsedImplicitly]
        public float keepTargetTimeout = 10;
        
        /// <summary>
        /// One list per thread, shared by every instance on that thread; it can be reused because
        /// each resolve empties it in a finally block before returning.
        /// </summary>
        [ThreadStatic]
        private static List<ClientEntity> _reusableTargets;

        /// <summary>
        /// Starts below zero so the first update always resolves rather than keeping a target.
        /// </summary>
        private float _targetTimeout = -1;
        private IAiTargetResolver _aiTargetResolver;
        private IAiTargetResolver _aiMultipleTargetResolver;

        public override void OnStart()
        {
            base.OnStart();
            // Resolvers are picked here from the enum fields; a value with no mapping throws
            // during start.
            _aiTargetResolver = GetTargetResolver(targetResolver);
            _aiMultipleTargetResolver = GetTargetResolver(multipleTargetResolver);
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            // Counts down only on frames where this task updates; e.g. with keepTargetTimeout 10 a
            // found target is kept for about ten seconds of such updates unless it dies or
            // disappears.
            _targetTimeout -= UnityEngine.Time.deltaTime;
            if (_targetTimeout > 0)
            {
                var currentId = CcgEntityId.ValueOf(targetId.Value);
                var currentTarget = contexts.server.GetEntityWithEntityIdentity(currentId);
                
                if (currentTarget != null && !currentTarget.hasDead)
                {
                    return TaskStatus.Success;
                }
            }
            
            var singleTarget = ResolveSingleTarget();
            // Both resolvers run on every pass, because each result is stored before the || is
            // evaluated.
            var multipleTarget = ResolveMultipleTargets();
            
            return singleTarget || multipleTarget ? TaskStatus.Success : TaskStatus.Failure;
        }

        private bool ResolveSingleTarget()
        {
            var resolveTargetsResult = GetListForResolveTargetsResult();
            try
            {
                _aiTargetResolver.ResolveTargets(contexts, entity, seekRadius.Value, resolveTargetsResult);
                if (resolveTargetsResult.Count == 0)
                {
                    return false;
                }

                // Only the first entry is used, so the resolver's ordering decides which target
                // wins.
                var target = resolveTargetsResult[0];
                targetId.Value = target.entityIdentity.value.Value;
            
                // Only the single-target path restarts the keep timeout.
                _targetTimeout = keepTargetTimeout;
                return true;
            }
            finally
            {
                resolveTargetsResult.Clear();
            }   
        }

        private bool ResolveMultipleTargets()
        {
            var resolveTargetsResult = GetListForResolveTargetsResult();
            try
            {
                _aiMultipleTargetResolver.ResolveTargets(contexts, entity, seekRadius.Value, resolveTargetsResult);
                if (resolveTargetsResult.Count == 0)
                {
                    return false;
                }

                // The entries list is created once, then cleared and refilled, so it holds only
                // this pass's targets; when the resolver finds nothing the component is left as it
                // was.
                var component = entity.GetOrAdd<AimMultipleTargetsComponent>();
                if (component.entries == null)
                {
                    component.entries = new List<AimMultipleTargetEntry>();
                }
                
                component.entries.Clear();
                foreach (var target in resolveTargetsResult)
                {
                    component.entries.Add(new AimMultipleTargetEntry(target.entityIdentity.value, AimZoneKind.Predictive, 0));
                }

                return true;
            }
            finally
            {
                resolveTargetsResult.Clear();
            }   
        }

        private static List<ClientEntity> GetListForResolveTargetsResult()
        {
            var result = _reusableTargets;
            if (result == null)
            {
                result = new List<ClientEntity>();
                _reusableTargets = result;
            }

            result.Clear();
            return result;
        }

        private static IAiTargetResolver GetTargetResolver(AiTargetResolver resolver)
        {
            switch (resolver)
            {
                case AiTargetResolver.NearestVisible:
                    return AiVisibleTargetsResolver.Instance;
                case AiTargetResolver.HighestAgro:
                    return AgroTargetResolver.Instance;
                default:
                    throw new ArgumentOutOfRangeException(nameof(resolver), resolver, null);
            }
        }
    }
}

/*
 * Lists the entities from a seeker's visibility tracker that lie within a radius, ordered by
 * distance. One shared instance serves all callers, and a per-thread reusable list holds the
 * distance results between filtering and sorting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiVisibleTargetsResolver : IAiTargetResolver
    {
        /// <summary>
        /// One list per thread, cleared and reused on every call, so its contents are valid only
        /// until the next call on the same thread.
        /// </summary>
        [ThreadStatic]
        private static List<TargetHolder> _reusableTargets;
        
        public static readonly AiVisibleTargetsResolver Instance = new AiVisibleTargetsResolver();

        private AiVisibleTargetsResolver()
        {
        }

        /// <summary>
        /// Appends to outTargetsList without clearing it, and reads the seeker's Position.
        /// Distances are compared squared: radius 10 gives 100, so a target 12 units away (144) is
        /// skipped and one 8 units away (64) is kept.
        /// </summary>
        public void ResolveTargets(Contexts contexts, ClientEntity seeker, float seekRadius, List<ClientEntity> outTargetsList)
        {
            if (!seeker.hasVisibilityTracker)
            {
                return;
            }

            var visibilityPivots = seeker.visibilityTracker.visibleEntities;
            if (visibilityPivots.Count == 0)
            {
                return;
            }
            
            var clientContext = contexts.client;
            var squaredSeekRange = seekRadius * seekRadius;
            var seekerPos = seeker.position.value;

            var distances = GetListForDistanceResults();

            foreach (var pair in visibilityPivots)
            {
                var target = clientContext.GetEntityWithEntityIdentity(pair.Key);
                if (target == null || !target.hasPosition)
                {
                    continue;
                }

                var sqrDistance = (target.position.value - seekerPos).sqrMagnitude;
                if (sqrDistance > squaredSeekRange)
                {
                    continue;
                }

                distances.Add(new TargetHolder(target, sqrDistance));
            }

            if (distances.Count == 0)
            {
                return;
            }

            distances.Sort();
            foreach (var distance in distances)
            {
                outTargetsList.Add(distance.Target);
            }
        }

        private static List<TargetHolder> GetListForDistanceResults()
        {
            var list = _reusableTargets;
            if (list == null)
            {
                list = new List<TargetHolder>();
                _reusableTargets = list;
            }
            list.Clear();
            return list;                
        }

        private readonly struct TargetHolder : IComparable<TargetHolder>
        {
            public readonly ClientEntity Target;
            public readonly float Distance;

            public TargetHolder(ClientEntity target, float distance)
            {
                Target = target;
                Distance = distance;
            }

            /// <summary>
            /// The negated comparison sorts by descending distance, so the farthest target in range
            /// comes first.
            /// </summary>
            public int CompareTo(TargetHolder other)
            {
                return -Distance.CompareTo(other.Distance);
            }
        }
    }
}

/*
 * Keeps interpolation state for each entity and component in one dictionary, keyed by network
 * entity id and component index. Each state holds a progress value plus start and end snapshots.
 * Callers feed it through Add, which merges a partial update into any existing entry, and read it
 * back through TryGet. Clear drops every entry at once. Nothing here advances progress or blends
 * values; it only stores what callers supply.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation
{
    /// <summary>
    /// Manages entities and components that are interpolated by <see cref="ClientInterpolationSystem"/>.
    /// </summary>
    public class ClientInterpolationManager
    {
        /// <summary>
        /// Composite dictionary key. Equality and hashing use both the entity id and the component
        /// index, so the same component index on two entities gives two separate entries.
        /// </summary>
        private readonly struct Key : IEquatable<Key>
        {
            private readonly CcgEntityId _entityId;
            private readonly int _componentIndex;
            public Key(CcgEntityId entityId, int componentIndex)
            {
                _entityId = entityId;
                _componentIndex = componentIndex;
            }
            
            public bool Equals(Key other) => _entityId == other._entityId && _componentIndex == other._componentIndex;

            public override bool Equals(object obj) => obj is Key other && Equals(other);

            public override int GetHashCode() => HashCode.Combine(_entityId, _componentIndex);
            
            public static bool operator == (Key left, Key right) => left.Equals(right);

            public static bool operator != (Key left, Key right) => !left.Equals(right);
        }

        /// <summary>
        /// Immutable snapshot of one component's interpolation; Add replaces the whole value
        /// instead of mutating it.
        /// </summary>
        public readonly struct ComponentState
        {
            public readonly float Progress;
            public readonly IInterpolationComponent Start;
            public readonly IInterpolationComponent End;

            public ComponentState(float progress, IInterpolationComponent start, IInterpolationComponent end)
            {
                Progress = progress;
                Start = start;
                End = end;
            }
        }

        private readonly Dictionary<Key, ComponentState> _componentStates = new Dictionary<Key, ComponentState>();

        /// <summary>
        /// Clears manager.
        /// </summary>
        public void Clear() => _componentStates.Clear();

        /// <summary>
        /// Adds a new component to the manager, or updates its progress if the component already exists.
        /// </summary>
        /// <param name="entityId">Network entity id.</param>
        /// <param name="componentIndex">Component index.</param>
        /// <param name="progress">A new progress of component interpolation.</param>
        /// <param name="start">If provided then it will be assigned as a start of component interpolation.</param>
        /// <param name="end">If provided then it will be assigned as a end of component interpolation.</param>
        public void Add(CcgEntityId entityId, int componentIndex, float progress,
            IInterpolationComponent start, IInterpolationComponent end)
        {
            var key = new Key(entityId, componentIndex);
            if (_componentStates.TryGetValue(key, out var state))
            {
                // A null start or end keeps the value already stored, so callers can update
                // progress alone by passing nulls; progress itself is always overwritten. For
                // example, a stored (0.2, A, B) updated with (0.5, null, C) becomes (0.5, A, C).
                start = start ?? state.Start;
                end = end ?? state.End;
                _componentStates[key] = new ComponentState(progress, start, end);
            }
            else
            {
                // On first insertion nulls are stored as given, so Start or End can be null in a
                // state returned by TryGet.
                var newState = new ComponentState(progress, start, end);
                _componentStates.Add(key, newState);
            }
        }

        /// <summary>
        /// Returns interpolation state for the component.
        /// </summary>
        /// <param name="entityId">Network entity id.</param>
        /// <param name="componentIndex">Component index.</param>
        /// <param name="componentState">Interpolation state.</param>
        /// <returns>State exists or not.</returns>
        public bool TryGet(CcgEntityId entityId, int componentIndex, out ComponentState componentState)
        {
            // On a miss componentState is the default struct, with Progress 0 and both snapshots
            // null.
            var key = new Key(entityId, componentIndex);
            return _componentStates.TryGetValue(key, out componentState);
        }
    }
}

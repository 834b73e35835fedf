/*
 * Keeps one stack of reusable replication component instances per server component index.
 * GetComponent pops a pooled instance or, when that stack is empty, builds a new one from
 * ServerComponentsLookup.componentTypes via Activator. Return pushes an instance back without
 * resetting its fields. Any index outside 0–230 throws, because the array is sized by
 * ComponentsCount.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using System.Collections.Generic;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression {
    public sealed class ComponentsPool {
        private const int ComponentsCount = 231;

        private readonly Stack<IReplicationComponent>[] _components;

        public ComponentsPool() {
            _components = new Stack<IReplicationComponent>[ComponentsCount];
            for (var index = 0; index < _components.Length; index++) {
                _components[index] = new Stack<IReplicationComponent>();
            }
        }

        public IReplicationComponent GetComponent(int componentIndex) {
            var availableComponents = _components[componentIndex];
            if (availableComponents.Count > 0) {
                return availableComponents.Pop();
            }

            // Creation needs the lookup type to have a public parameterless constructor and to
            // implement IReplicationComponent, otherwise the call or the cast throws.
            return (IReplicationComponent)Activator.CreateInstance(ServerComponentsLookup.componentTypes[componentIndex]);
        }

        public void Return(int componentIndex, IReplicationComponent component) {
            _components[componentIndex].Push(component);
        }
    }
}

/*
 * Brings each entity of a destination ServerContext into line with the entity in a source context
 * that has the same replication id. Missing destination entities are created. For each entity the
 * component sets are walked in merge order: components only on the source are created and copied,
 * components only on the destination are removed, and shared ones are copied only when EqualsTo
 * reports a difference. Destination entities with no source counterpart are left as they are.
 */
using System;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression {
    public static class CopyContextUtil {
        /// <summary>
        /// The component at this index is never added, removed or copied by the merge below.
        /// </summary>
        private const int PacketComponentIndex = 186;

        public static void CopyContextClientVersion(ServerContext source, ServerContext destination) {
            foreach (var sourceEntity in source.GetEntities()) {
                // The replication id is read without a check, so each source entity is expected to
                // carry one.
                var destinationEntity = destination.GetEntityWithReplicationId(sourceEntity.replicationId.Value);
                if (destinationEntity == null) {
                    destinationEntity = destination.CreateEntity();
                    destinationEntity.AddReplicationId(sourceEntity.replicationId.Value);
                }

                //Этот маневр позволяет использовать только индексы компонентов мапы для сортированной итерации по компонентам без необходимости перескакивания по 231 значению
                var sourceIndex = 0;
                var srcIndices  = sourceEntity.GetComponentIndices();

                var destinationIndex = 0;
                var dstIndices       = destinationEntity.GetComponentIndices();

                while (true) {
                    int componentIndex;

                    // The walk relies on both index arrays being ascending; int.MaxValue marks an
                    // exhausted array. For example, source [2,5,9] and destination [5,7] visit 2
                    // (add), 5 (compare), 7 (remove), 9 (add), then both are exhausted and the
                    // loop ends.
                    var componentIndexFromSource = sourceIndex < srcIndices.Length ? srcIndices[sourceIndex] : int.MaxValue;
                    var componentIndexFromDestniation = destinationIndex < dstIndices.Length ? dstIndices[destinationIndex] : int.MaxValue;

                    if (componentIndexFromSource == int.MaxValue && componentIndexFromDestniation == int.MaxValue) {
                        break;
                    }

                    if (componentIndexFromSource == componentIndexFromDestniation) {
                        componentIndex = componentIndexFromSource;
                        sourceIndex++;
                        destinationIndex++;
                    }
                    else if (componentIndexFromSource < componentIndexFromDestniation) {
                        componentIndex = componentIndexFromSource;
                        sourceIndex++;
                    }
                    else {
                        componentIndex = componentIndexFromDestniation;
                        destinationIndex++;
                    }

                    //Skip packet component
                    if (componentIndex == PacketComponentIndex) {
                        continue;
                    }

                    var sourceHas      = sourceEntity.HasComponent(componentIndex);
                    var destinationHas = destinationEntity.HasComponent(componentIndex);

                    if (!sourceHas && !destinationHas) {
                        continue;
                    }

                    if (!sourceHas) {
                        // Removing destination-only components leaves the destination with the
                        // same component set as the source, apart from the skipped index.
                        destinationEntity.RemoveComponent(componentIndex);
                        continue;
                    }

                    var sourceComponent = (IReplicationComponent)sourceEntity.GetComponent(componentIndex);
                    IReplicationComponent destinationComponent;

                    var componentType = ServerComponentsLookup.componentTypes[componentIndex];
                    if (!destinationHas) {
                        // The component is filled before AddComponent, so anything reacting to the
                        // add sees the copied values.
                        destinationComponent = (IReplicationComponent)destinationEntity.CreateComponent(componentIndex, componentType);
                        sourceComponent.CopyTo(destinationComponent);

                        destinationEntity.AddComponent(componentIndex, destinationComponent);
                    }
                    else {
                        destinationComponent = (IReplicationComponent)destinationEntity.GetComponent(componentIndex);
                        // ReplaceComponent runs only on a real difference, so unchanged components
                        // raise no replace events; the same instance is updated in place and
                        // passed back.
                        if (!sourceComponent.EqualsTo(destinationComponent)) {
                            sourceComponent.CopyTo(destinationComponent);

                            destinationEntity.ReplaceComponent(componentIndex, destinationComponent);
                        }
                    }
                }
            }
        }
    }
}

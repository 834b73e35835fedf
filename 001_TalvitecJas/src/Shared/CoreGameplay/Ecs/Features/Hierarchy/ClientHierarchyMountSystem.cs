/*
 * Carries out mount requests on the client. Each entity with a view and a MountRequest is
 * reparented under a node of the root entity's view, found by hierarchy id and tag. Its local
 * position and rotation are kept, and IHierarchyMountCallback components on its view are then
 * notified. Every request is consumed whether it succeeds or fails. Failures (unknown root, root
 * without a view, node not found) are logged with entity dumps and are not retried.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy
{
    public class ClientHierarchyMountSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ClientHierarchyMountSystem>();
        
        private readonly Contexts _contexts;

        private readonly IGroup<ClientEntity> _mountRequests;
    
        public ClientHierarchyMountSystem(Contexts contexts)
        {
            _contexts = contexts;
            
            _mountRequests = contexts.client.GetGroup(ClientMatcher.AllOf(
                ClientMatcher.View,
                ClientMatcher.MountRequest
            ));
        }

        /// <summary>
        ///     Выполняет монтирование, обработку запроса на монтирование и 
        ///     сменой родителей
        /// </summary>
        public void Execute()
        {
            if (_mountRequests.count == 0)
            {
                return;
            }

            var clientContext = _contexts.client;
            // GetEntities takes a snapshot because removing MountRequest drops the entity from the
            // group during the loop.
            var entities = _mountRequests.GetEntities();
            foreach (var entity in entities)
            {
                HandleMountRequest(entity, clientContext);
            }
        }

        private void HandleMountRequest(ClientEntity entity, ClientContext client)
        {
            var request = entity.mountRequest;
            // The root is resolved in the client context by the identity stored in the request.
            var rootEntity = _contexts.client.GetEntityWithEntityIdentity(request.rootEntityId);
            if (rootEntity == null)
            {
                Log.Error($"Can't mount, root not found ({$"root_id={request.rootEntityId.Value}"}," +
                          $"entity={LogUtils.DumpSignificantEntity(client, entity)})");
                entity.RemoveMountRequest();
                return;
            }
            if (!rootEntity.hasView)
            {
                Log.Error("Can't mount, view not found (root=" + LogUtils.DumpSignificantEntity(client, rootEntity)
                          + ",entity=" + LogUtils.DumpSignificantEntity(client, entity) + ")");
                entity.RemoveMountRequest();
                return;
            }

            //выбор слота для монтирования
            if (!ViewControllerCompanion.FindNode(rootEntity.view.Controller, request.nodeId, request.nodeTag, out var node))
            {
                Log.Error($"Can't mount, target node not found (root_node_id={request.nodeId.Name}," +
                          $"root_node_tag={request.nodeTag}" +
                          "root=" + LogUtils.DumpSignificantEntity(client, rootEntity)
                          + ",entity=" + LogUtils.DumpSignificantEntity(client, entity) + ")");
                entity.RemoveMountRequest();
                return;
            }

            // The local pose is captured before reparenting and restored after. Assigning
            // Transform.parent keeps the world pose, so without the restore the old local offset
            // would be lost relative to the new node.
            var transform = entity.view.Controller.Transform;
            var localPosition = transform.localPosition;
            var localRotation = transform.localRotation;
            transform.parent = node.Transform;
            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
            // The controller must be a MonoBehaviour for this cast. GetComponents finds every
            // callback on the same GameObject, and each is told the node it was mounted to.
            foreach (var callback in ((MonoBehaviour) entity.view.Controller).GetComponents<IHierarchyMountCallback>())
            {
                callback.OnMounted(node);
            }

            // Removed only after the callbacks run, so a callback still sees the request on the
            // entity.
            entity.RemoveMountRequest();
        }
    }
}

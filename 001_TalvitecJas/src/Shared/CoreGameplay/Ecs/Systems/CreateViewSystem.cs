/*
 * Reacts to client entities gaining an Asset component while they have no View, and builds their
 * view through the view service. A synchronous creation marks the entity as physics when the
 * controller is a physics one. An asynchronous creation first stores the loading task in a
 * ViewControllerLoadingRequest under a generated id. A later pass over the same entity returns
 * early while the task runs, or removes the request and applies the physics flag once it has
 * finished. A failure on one entity is logged and the rest of the batch carries on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems
{
    public class CreateViewSystem : ReactiveSystem<ClientEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<CreateViewSystem>();

        /// <summary>
        /// Generated request ids are this base plus a running counter: the first is 1073741823 and
        /// the next is 1073741824.
        /// </summary>
        private const int FakeEntityIdBase = 1073741823;

        private readonly IViewService _viewService;
        private readonly Contexts _contexts;

        private int _lastFakeEntityId;

        public CreateViewSystem(Contexts contexts, IViewService viewService) : base(contexts.client)
        {
            _contexts = contexts;
            _viewService = viewService;
        }

        protected override ICollector<ClientEntity> GetTrigger(IContext<ClientEntity> context)
        {
            return context.CreateCollector(ClientMatcher.Asset);
        }

        protected override bool Filter(ClientEntity entity)
        {
            return entity.hasAsset && !entity.hasView;
        }

        protected override void Execute(List<ClientEntity> entities)
        {
            foreach (ClientEntity entity in entities)
            {
                // Looks up the loading-request primary index with the entity's own identity value
                // and skips the entity when a request is registered under that id.
                if(entity.hasEntityIdentity &&
                   _contexts.client.GetEntityWithViewControllerLoadingRequest(entity.entityIdentity.value) != null)
                    continue;

                AssetComponent asset = entity.asset;
                try
                {
                    if (!asset.createAsync)
                        CreateAssetSync(entity, asset);
                    else
                        CreateAssetAsync(entity, asset);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"Failed to create view for {asset.Name}");
                }
            }
        }

        private void CreateAssetSync(ClientEntity entity, AssetComponent asset)
        {
            IViewController viewController = _viewService.CreateView(_contexts, entity, asset.Name, asset.Group);
            if (viewController is IPhysicsViewController)
            {
                entity.isPhysics = true;
            }
        }

        private void CreateAssetAsync(ClientEntity entity, AssetComponent asset)
        {
            var loadingRequest = (ViewControllerLoadingRequestComponent) entity.GetComponentOrNull(ClientComponentsLookup.ViewControllerLoadingRequest);
            if (loadingRequest == null)
            {
                // On the first pass the task is started and stored. No result is read yet.
                Task<IViewController> task = _viewService.CreateViewAsync(_contexts, entity, asset.Name, null);

                entity.AddViewControllerLoadingRequest(GetFakeEntityId(), task);
            }
            else
            {
                Task<IViewController> task = loadingRequest.loadingTask;
                // While the task is still running, the request stays in place and this pass ends.
                if (!task.IsCompleted && !task.IsFaulted)
                    return;

                // The request is removed before Result is read. For a faulted task, Result throws
                // and the exception is logged by the catch in Execute.
                entity.RemoveViewControllerLoadingRequest();
                
                if (loadingRequest.loadingTask.Result is IPhysicsViewController)
                    entity.isPhysics = true;
            }
        }

        private CcgEntityId GetFakeEntityId()
        {
            // Each call returns a new id because the counter is per system instance and only ever
            // increments.
            var id = FakeEntityIdBase + _lastFakeEntityId;
            _lastFakeEntityId++;
            return CcgEntityId.ValueOf(id);
        }
    }
}

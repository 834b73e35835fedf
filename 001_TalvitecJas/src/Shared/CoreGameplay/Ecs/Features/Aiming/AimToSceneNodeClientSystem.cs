/*
 * Turns AimToSceneNodeCommand components into aim points. For each collected client entity, it
 * looks up the command's node in the scene hierarchy, sets the entity's aim point to that node's
 * position and removes the command. When no node is found, an error is logged and the command is
 * left on the entity.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public class AimToSceneNodeClientSystem : ReactiveSystem<ClientEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<AimToSceneNodeClientSystem>();
        private readonly HierarchyLocator _hierarchyLocator;
        private readonly ClientContext _clientContext;
        private readonly List<ClientEntity> _preallocatedListToIterateOver;

        public AimToSceneNodeClientSystem(Contexts contexts, HierarchyLocator hierarchyLocator) : base(
            contexts.client)
        {
            _hierarchyLocator = hierarchyLocator;
            _clientContext = contexts.client;
            _preallocatedListToIterateOver = new List<ClientEntity>();
        }

        protected override ICollector<ClientEntity> GetTrigger(IContext<ClientEntity> context)
        {
            return context.CreateCollector(ClientMatcher.AimToSceneNodeCommand);
        }

        protected override bool Filter(ClientEntity entity)
        {
            return true;
        }

        protected override void Execute(List<ClientEntity> entities)
        {
            foreach (ClientEntity entity in entities.IterateOver(_preallocatedListToIterateOver, true))
            {
                AimToSceneNodeCommandComponent command = entity.aimToSceneNodeCommand;
                if (!_hierarchyLocator.FindNode(command.id, command.tag, out IHierarchyNode node))
                {
                    Log.Error($"Failed to find node {command.id} {command.tag} in scene");
                    // The command stays on the entity, but the reactive collector is cleared after
                    // Execute, so it is not retried unless the component is added again.
                    continue;
                }

                entity.SetAimPoint(_clientContext, node.Transform.position);
                entity.RemoveAimToSceneNodeCommand();
            }
        }
    }
}

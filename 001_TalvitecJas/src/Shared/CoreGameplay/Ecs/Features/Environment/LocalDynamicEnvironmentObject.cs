/*
 * Base for client scene objects that run logic through the process mechanism. After the normal
 * view setup, it creates a client entity whose Process component points back at this object under
 * a fixed process name. Handle returns Continue by default, and subclasses override it for their
 * own behaviour.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    public abstract class LocalDynamicEnvironmentObject : LocalEnvironmentObject, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.LocalDynamicEnvironmentObject");
        
        private ClientEntity _executeEntity;
        
        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);
            _executeEntity = contexts.client.CreateEntity();
            _executeEntity.AddProcess(ProcessName, this);
        }

        public virtual ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            return ProcessState.Continue;
        }
    }
}

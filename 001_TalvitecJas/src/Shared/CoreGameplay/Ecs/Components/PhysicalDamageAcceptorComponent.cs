/*
 * Boolean replicated damage-acceptor component, plus extension methods that find the nearest
 * damage-accepting client entity by walking up a transform's parents.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    public class PhysicalDamageAcceptorComponent : BoolRIComponentBase<PhysicalDamageAcceptorComponent>
    {
    }
    
    public static class PhysicalDamageAcceptorCompanion
    {
        private static readonly Shared.Logging.ILog Log = Shared.Logging.LogManager.CreateLog(nameof(PhysicalDamageAcceptorCompanion));
        
        /// <summary>
        /// Convenience overload that runs the search through the client context.
        /// </summary>
        public static ClientEntity FindDamageAcceptor(this Contexts contexts, UnityEngine.Transform view) {
            return contexts.client.FindDamageAcceptor(view);
        }

        public static ClientEntity FindDamageAcceptor(this ClientContext context, UnityEngine.Transform view) {
            while (view != null) {
                var controller = view.GetComponent<Views.IViewController>();
                if (controller != null) {
                    var entity = controller.Entity;
                    // A controller lacking an entity stops the search with an error log and null,
                    // without checking higher ancestors.
                    if (entity == null) {
                        Log.Error($"ViewController without Entity (controller={controller.GetType().Name})");
                        return null;
                    }
                    // The first flagged entity wins; controllers whose entities are not flagged
                    // are skipped and the walk moves on to the parent.
                    if (entity.isPhysicalDamageAcceptor) {
                        return entity;
                    }
                }
                view = view.parent;
            }
            return null;
        }
    }
}

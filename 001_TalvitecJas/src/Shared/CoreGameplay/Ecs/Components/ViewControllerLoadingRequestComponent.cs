/*
 * Client-only component that holds an in-progress asynchronous view-controller load on an entity,
 * keyed by an id that the generated primary index resolves to at most one entity.
 */
using System.Threading.Tasks;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    [ClientAttribute]
    public class ViewControllerLoadingRequestComponent : IComponent
    {
        [PrimaryEntityIndex]
        public CcgEntityId entityId;
        public Task<IViewController> loadingTask;
    }
}

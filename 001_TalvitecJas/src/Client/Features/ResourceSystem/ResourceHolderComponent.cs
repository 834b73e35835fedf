/*
 * Client-context Entitas component attaching a resource holder and an untyped manager object to an
 * entity.
 */
using Entitas;
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Client.Features.ResourceSystem
{
    [Client]
    public class ResourceHolderComponent : IComponent
    {
        public object manager;
        public IResourceHolder holder;
    }
}

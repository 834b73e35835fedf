/*
 * Loads and releases GUI widget resources by passing each call straight to the
 * IResourceContextManager given at construction. GetResource asks the manager for a TWidget asset
 * by name within a named resource context and returns the manager's request handle. Release
 * returns a resource holder to that same manager.
 */
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.ExampleImplementation.ResourceStorageGuiResourceLoader
{
    public class ResourceStorageGuiResourceLoader : IGuiResourcesLoader
    {
        private readonly IResourceContextManager _resourceContextManager;

        public ResourceStorageGuiResourceLoader(IResourceContextManager resourceContextManager)
        {
            _resourceContextManager = resourceContextManager;
        }

        public IResourceRequestHandle<TWidget> GetResource<TWidget>(string resourceName, string resourceContext) where TWidget : MonoBehaviour
        {
            return _resourceContextManager.GetAsset<TWidget>(resourceName, resourceContext);
        }
        
        public void Release(IResourceHolder resourceHolder)
        {
            _resourceContextManager.ReleaseAssetHolder(resourceHolder);
        }
    }
}

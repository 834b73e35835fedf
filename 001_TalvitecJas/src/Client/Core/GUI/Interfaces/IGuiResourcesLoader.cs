/*
 * Loads GUI widget resources by name and context as typed request handles limited to MonoBehaviour
 * types, and releases their holders afterwards.
 */
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.Interfaces
{
    public interface IGuiResourcesLoader
    {
        IResourceRequestHandle<TWidget> GetResource<TWidget>(string resourceName, string resourceContext) where TWidget : MonoBehaviour;
        void Release(IResourceHolder resourceHolder);
    }
}

/*
 * Unity component that lets a GameObject carry an IResourceHolder reference in its public field.
 */
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.DefaultImplementation.UnityObjectsPool
{
    public class ResourceHolderComponentContainer : MonoBehaviour
    {
        public IResourceHolder holder;
    }
}

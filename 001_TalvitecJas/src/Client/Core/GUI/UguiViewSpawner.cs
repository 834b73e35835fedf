/*
 * Creates and destroys uGUI views. All views are instantiated under one container object on the UI
 * layer that survives scene loads. Views built from a loaded resource get a
 * ResourceHolderComponentContainer carrying the holder. DisposeItem releases that holder through
 * the loader before destroying the view. Views made from a prefab passed in directly carry no
 * holder and are only destroyed.
 */
using System;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem.DefaultImplementation.UnityObjectsPool;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem.Exceptions;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI
{
    public class UguiViewSpawner : IGuiViewCreator
    {
        private readonly GameObject _poolContainer;
        private readonly IGuiResourcesLoader _resourcesLoader;

        public UguiViewSpawner(IGuiResourcesLoader resourcesLoader)
        {
            _resourcesLoader = resourcesLoader;
            _poolContainer = new GameObject("-UGUIPoolContainer");
            _poolContainer.layer = LayerMask.NameToLayer("UI");
            UnityEngine.Object.DontDestroyOnLoad(_poolContainer);
        }

        public T Create<T>(T prefab) where T : MonoBehaviour
        {
            return InstantiateItem(prefab);
        }

        public T Create<T>(string id, string resourceContext) where T : MonoBehaviour
        {
            try
            {
                var resourceHolderComponentContainer = _resourcesLoader.GetResource<T>(id, resourceContext);
                var view = InstantiateItem(resourceHolderComponentContainer.Value);
                // Storing the holder on the view ties the resource's release to this view's
                // disposal.
                view.gameObject.AddComponent<ResourceHolderComponentContainer>().holder = resourceHolderComponentContainer;
                return view;
            }
            catch (Exception ex)
            {
                // Any failure from loading or instantiating is rethrown with the id and context,
                // keeping the original as inner exception.
                throw new Exception($"{this}. Failed create view: {id}. Resource context: {resourceContext}", ex);
            }
        }

        public void DisposeItem(MonoBehaviour view)
        {
            if (view == null)
                throw new PoolableException(null, "Unity Object dispose exception. Target can not be null");

            var component = view.gameObject.GetComponent<ResourceHolderComponentContainer>();
            if (component != null)
            {
                _resourcesLoader.Release(component.holder);
            }

            UnityEngine.Object.Destroy(view.gameObject);
        }

        private T InstantiateItem<T>(T prefab) where T : MonoBehaviour
        {
            // false keeps the prefab's local transform values rather than preserving its world
            // position under the container.
            return UnityEngine.Object.Instantiate(prefab, _poolContainer.transform, false);
        }
    }
}

/*
 * Pools Unity objects the way its base pool does, and also stamps each pooled object with the id
 * of the pool that created it. UiPoolSettings supplies the id, UiUnityPoolableObject stores it,
 * and MakePoolableComponent writes it each time it builds a poolable wrapper.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.DefaultImplementation.UnityObjectsPool
{
    public class UiUnityPoolableObject : UnityPoolableObject
    {
        public string OwnerPoolId { get; set; }
    }

    public class UiPoolSettings : UnityPoolSettings
    {
        public readonly string Id;

        public UiPoolSettings(string id)
        {
            Id = id;
        }
    }

    public class UiObjectsPool<T> : UnityObjectsPool<T> where T : Object
    {
        private UiPoolSettings _poolSettings;

        /// <summary>
        /// The base Init runs first and rejects settings that are not UnityPoolSettings or that
        /// have no context of type T. The cast after it also requires UiPoolSettings; any other
        /// settings type throws InvalidCastException.
        /// </summary>
        public override void Init(PoolSettings settings)
        {
            base.Init(settings);
            _poolSettings = (UiPoolSettings) settings;
        }

        protected override IPoolable MakePoolableComponent<TObject>(TObject target)
        {
            if (target is Component componentTarget)
            {
                // Reuses a UiUnityPoolableObject that is already present, such as one that
                // Instantiate copied from the context prefab, instead of adding a second one.
                var poolableObject = componentTarget.GetComponent<UiUnityPoolableObject>() ??
                                      componentTarget.gameObject.AddComponent<UiUnityPoolableObject>();
                poolableObject.OwnerPoolId = _poolSettings.Id;
                poolableObject.Target = target;
                return poolableObject;
            }

            if (target is GameObject gameObject)
            {
                var poolableObject = gameObject.GetComponent<UiUnityPoolableObject>() ??
                                      gameObject.AddComponent<UiUnityPoolableObject>();
                poolableObject.OwnerPoolId = _poolSettings.Id;
                poolableObject.Target = target;
                return poolableObject;
            }

            // Reached for any other Object type, for example a ScriptableObject, which has no
            // GameObject to hold the marker.
            throw new Exceptions.PoolException(this, "Unity object dispose exception. Item {0} of type {1} have to be GameObject or Component to be disposed by UiObjectsPool", target, target.GetType().Name);
        }
    }
}

using Talvitec.Jas.Client.Core.ObjectsPoolingSystem.Exceptions;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.DefaultImplementation.UnityObjectsPool
{
    public class UnityObjectsPool<T> : Talvitec.Jas.Client.Core.ObjectsPoolingSystem.System.AbstractPool<T> where T : Object
    {
        /// <summary>
        /// Parked items sit 100000 units up along local Y under Root.
        /// </summary>
        private const float HIDE_SHIFT = 100000;

        protected T _context;

        public override void Init(PoolSettings settings)
        {
            // Settings must be UnityPoolSettings whose Context is a T, or this throws before
            // base.Init runs.
            var unitySettings = settings as UnityPoolSettings;
            if (unitySettings != null)
            {
                _context = unitySettings.Context as T;
                if (_context == null)
                {
                    throw new PoolException(this, "Pool context is NULL");
                }
            }
            else
            {
                throw new PoolException(this,
                    "Settings type have to be {0} to use it with {1}, but it's real type is {2}",
                    typeof(UnityPoolSettings), typeof(UnityObjectsPool<T>), settings.GetType());
            }

            // Runs after validation, so the base class never sees settings without a valid
            // context.
            base.Init(settings);
        }

        protected virtual IPoolable MakePoolableComponent<TObject>(TObject target) where TObject : Object
        {
            IPoolable poolable;
            if (target is Component componentTarget)
            {
                poolable = componentTarget.GetComponent<UnityPoolableObject>() ??
                           componentTarget.gameObject.AddComponent<UnityPoolableObject>();
            }
            else if (target is GameObject gameObject)
            {
                poolable = gameObject.GetComponent<UnityPoolableObject>() ??
                           gameObject.AddComponent<UnityPoolableObject>();
            }
            else
            {
                throw new PoolException(this, "Unity object dispose exception. Item {0} of type {1} have to be GameObject or Component to be disposed by UnityObjectsPool",
                    target, target.GetType().Name);
            }

            poolable.Target = target;
            return poolable;
        }


        protected override void DisposeLogic(object item)
        {
            var target = GetTransformItem(item);

            // Deletes item if pooling disactivated
            if (Settings.Pooling == false)
            {
                Object.Destroy(target.gameObject);
                return;
            }

            HideItem(target);
        }

        /// <summary>
        /// Logic of the first item initialization. Implement it if you want to use specific initialize logic. 
        /// </summary>
        /// <param name="item">the first item of the concrete unity pool</param>
        protected override void FistInitLogic(object item)
        {
            var target = GetTransformItem(item);

            // The first item is parked out of view just like a disposed one.
            HideItem(target);
        }

        /// <summary>
        /// Clone of the original Context. Creataes item and initializes it in the pool. 
        /// </summary>
        /// <param name="poolable">transferable parameter for using as in what pool this item should be so on...
        ///<para> poolable item, that will be set on init main logic function item</para>
        ///<para>useful on updating info about what the object makes with it</para>
        ///</param>
        protected override T CustomCreateItem(ref IPoolable poolable)
        {
            // The clone is created directly under Root, keeping its local transform values.
            var item =  UnityEngine.Object.Instantiate(_context, ((UnityPoolSettings) Settings).Root, false);
            // The wrapper is returned through poolable so the caller can track the item.
            poolable = MakePoolableComponent(item);
            return item;
        }

        #region SERVICE METHODS

        /// <summary>
        /// A Component resolves to its GameObject's transform.
        /// </summary>
        private Transform GetTransformItem(object item)
        {
            if (item is Component component)
            {
                return component.gameObject.transform;
            }

            if (item is GameObject gameObject)
            {
                return gameObject.transform;
            }

            throw new PoolException(this, "Unity object dispose exception. Item {0} of type {1} have to be GameObject or Component to be disposed by UnityObjectsPool",
                item, item.GetType().Name);
        }

        /// <summary>
        /// Reparenting comes first so the shift is relative to Root, giving Root's origin plus (0,
        /// 100000, 0) in Root space. The object stays active.
        /// </summary>
        private void HideItem(Transform target)
        {
            // Set parent root for the item
            target.SetParent(((UnityPoolSettings) Settings).Root, false);

            // Shift item very far beyond.
            target.localPosition = HIDE_SHIFT * Vector3.up;
        }

        #endregion
    }

    public class UnityPoolSettings : PoolSettings
    {
        public Object Context;
        public Transform Root;

        public UnityPoolSettings()
        {
        }

        /// <summary>
        /// Only PreloadCount is copied. Pooling stays true from the base constructor, and Context
        /// and Root must be set afterwards.
        /// </summary>
        public UnityPoolSettings(PoolSettings settings)
        {
            if (settings != null)
            {
                PreloadCount = settings.PreloadCount;
            }
        }
    }
}

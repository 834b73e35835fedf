/*
 * Scene-wide pool of damage zone element instances, with one UnityEngine.Pool ObjectPool per
 * prefab, created on first request for that prefab. Instances are created inactive under the pool
 * object, activated when taken, and reparented and deactivated on release. ReturnToPool first
 * tells the element's intensity component it is being returned, then releases it either at once or
 * after a delay via a coroutine on the pool object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Pool;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public class DamageZoneElementPool : MonoBehaviour
    {
        private const int DefaultCapacity = 20;
        private const int MaxCapacity = 300;

        private static DamageZoneElementPool _instance;

        /// <summary>
        /// Created on demand as a new GameObject the first time it is accessed, and again if the
        /// previous one has been destroyed.
        /// </summary>
        public static DamageZoneElementPool Instance
        {
            get
            {
                if(_instance == null)
                    _instance = new GameObject("DamageZoneElementPool").AddComponent<DamageZoneElementPool>();

                return _instance;
            }
        }

        /// <summary>
        /// Keyed by prefab asset, so the same prefab must be passed to GetFromPool and
        /// ReturnToPool.
        /// </summary>
        private readonly Dictionary<GameObject, ObjectPool<GameObject>> _pool = new();

        public GameObject GetFromPool(GameObject prefab)
        {
            if(!_pool.TryGetValue(prefab, out var pool))
            {
                // collectionCheck is true, so releasing an instance that is already in the pool
                // throws. Beyond 300 pooled instances, further released ones are destroyed through
                // OnDestroyPoolObject.
                _pool.Add(prefab, new ObjectPool<GameObject>(
                    CreateItem(prefab), 
                    OnTakeFromPool, 
                    OnReturnedToPool, 
                    OnDestroyPoolObject, 
                    true, 
                    DefaultCapacity,
                    MaxCapacity));
                
                pool = _pool[prefab];
            }

            // Get already activates through OnTakeFromPool; the extra SetActive keeps the returned
            // object active either way.
            var go = pool.Get();
            go.SetActive(true);
            
            return go;
        }

        public void ReturnToPool(GameObject prefab, GameObject go)
        {
            // A prefab this pool has never served has no pool, so the call returns without
            // touching the object.
            if(!_pool.TryGetValue(prefab, out var pool))
                return;
            
            go.GetComponent<IDamageZoneElementIntensity>().OnReturnedToPool();
            pool.Release(go);
        }

        public void ReturnToPool(GameObject prefab, IDamageZoneElement element, float delay)
        {
            if(!_pool.TryGetValue(prefab, out var pool))
                return;
            
            // The element is notified immediately so its FX end now, while the object itself stays
            // active until the delay passes.
            element.Intensity.OnReturnedToPool();
            StartCoroutine(WaitAndReturn(pool, element, delay));
        }

        /// <summary>
        /// The coroutine runs on the pool object, so it stops if that object is destroyed before
        /// the delay ends.
        /// </summary>
        private IEnumerator WaitAndReturn(ObjectPool<GameObject> pool, IDamageZoneElement element, float delay)
        {
            yield return new WaitForSeconds(delay);

            var go = element.Object;
            go.SetActive(false);
            pool.Release(go);
        }
        
        /// <summary>
        /// Clearing each pool destroys its inactive instances through OnDestroyPoolObject.
        /// </summary>
        private void OnDestroy()
        {
            foreach (var pool in _pool)
            {
                pool.Value.Clear();
            }
            
            _pool.Clear();
        }
        
        /// <summary>
        /// Returns a factory bound to one prefab so each ObjectPool instantiates its own prefab
        /// under this object.
        /// </summary>
        private System.Func<GameObject> CreateItem(GameObject prefab) => () =>
        {
            var go = Instantiate(prefab, transform);
            go.SetActive(false);
            
            return go;
        };

        private static void OnTakeFromPool(GameObject go) => go.SetActive(true);

        private void OnReturnedToPool(GameObject go)
        {
            go.transform.SetParent(transform);
            go.SetActive(false);
        }

        private static void OnDestroyPoolObject(GameObject go) => Destroy(go);
    }
}

// Stand-in for UnityEngine.AddressableAssets.AssetReferenceGameObject: a reference to an addressable prefab.
using System;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReferenceGameObject : AssetReferenceT<GameObject>
    {
        public AssetReferenceGameObject()
        {
        }

        public AssetReferenceGameObject(string guid) : base(guid)
        {
        }
    }
}

// Stand-in for UnityEngine.AddressableAssets.AssetReferenceT<TObject>: an asset reference limited to one asset type.
using System;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReferenceT<TObject> : AssetReference where TObject : Object
    {
        public AssetReferenceT()
        {
        }

        public AssetReferenceT(string guid) : base(guid)
        {
        }
    }
}

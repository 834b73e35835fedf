// Stand-in for UnityEngine.AddressableAssets.AssetReference: a serialized reference to an addressable asset by its
// GUID (here: its address).
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID = string.Empty;

        public AssetReference()
        {
        }

        public AssetReference(string guid)
        {
            m_AssetGUID = guid ?? string.Empty;
        }

        public virtual string AssetGUID => m_AssetGUID;

        public virtual object RuntimeKey => m_AssetGUID;

        /// <summary>
        /// Any non-empty key passes here; Unity also requires the key to parse as a Guid.
        /// </summary>
        public virtual bool RuntimeKeyIsValid() => !string.IsNullOrEmpty(m_AssetGUID);

        public virtual AsyncOperationHandle<TObject> LoadAssetAsync<TObject>() => Addressables.LoadAssetAsync<TObject>(this);

        public override string ToString() => "[" + m_AssetGUID + "]";
    }
}

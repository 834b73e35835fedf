/*
 * Serialized pair of a direct GameObject reference and a hidden addressable reference; AssetName
 * reads the hidden reference's GUID, and Value returns the GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using Object = System.Object;

namespace Services.ResourcesStorageService {
    [Serializable]
    public class ExtendedDirectAssetGameObjectReference {
        [SerializeField] private GameObject value;
        [SerializeField] [HideInInspector] private AssetReference assetReference;

        public string AssetName => assetReference.AssetGUID;
        public GameObject Value => value;
    }
}

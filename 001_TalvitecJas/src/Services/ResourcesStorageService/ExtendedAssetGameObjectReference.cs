/*
 * Serializable wrapper around an addressable GameObject reference, identified by the referenced
 * asset's GUID. AssetName returns that GUID, or null when it is empty. Two wrappers are equal when
 * their GUIDs match, and Equals(object) also requires the exact same runtime type. The hash code
 * comes from the same GUID, or is 0 when the reference or its GUID is null, which keeps it
 * consistent with equality.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using JetBrains.Annotations;

namespace Services.ResourcesStorageService {
    [Serializable]
    public class ExtendedAssetGameObjectReference : IEquatable<ExtendedAssetGameObjectReference> {
        [SerializeField] private AssetReferenceGameObject value;

        [CanBeNull] public string AssetName => string.IsNullOrEmpty(value.AssetGUID) ? null : value.AssetGUID;

        public bool Equals(ExtendedAssetGameObjectReference other) {
            if (other is null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return Equals(value.AssetGUID, other.value.AssetGUID);
        }

        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals((ExtendedAssetGameObjectReference)obj);
        }

        public override int GetHashCode() {
            if (!(value is null)) {
                return value.AssetGUID?.GetHashCode() ?? 0;
            }
            
            return 0;
        }
    }
}

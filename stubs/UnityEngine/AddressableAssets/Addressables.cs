// Stand-in for UnityEngine.AddressableAssets.Addressables: assets by address. Nothing is downloaded; an address is
// served like a Resources path (see Resources: data from its file, as the class the file names where a base class or
// an interface is asked for; art as a blank placeholder), a label like a Resources folder. Operations are done at
// once (initialization on the next frame); an empty address fails. Handles must be released once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public enum MergeMode
        {
            None = 0,
            UseFirst = 0,
            Union = 1,
        }

        public static AsyncOperationHandle<object> InitializeAsync(bool autoReleaseHandle)
        {
            var operation = new AddressablesOperation(null, AsyncOperationStatus.None);
            LowLevel.EngineLoop.NextFrame(() => operation.Finish(null, AsyncOperationStatus.Succeeded));
            return new AsyncOperationHandle<object>(operation);
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            var address = KeyOf(key);
            var asset = string.IsNullOrEmpty(address) ? null : Resources.LoadAddressable(address, typeof(TObject));
            return new AsyncOperationHandle<TObject>(asset == null
                ? new AddressablesOperation(null, AsyncOperationStatus.Failed)
                : new AddressablesOperation(asset, AsyncOperationStatus.Succeeded));
        }

        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback)
        {
            var label = KeyOf(key);
            if (string.IsNullOrEmpty(label))
                return new AsyncOperationHandle<IList<TObject>>(new AddressablesOperation(null, AsyncOperationStatus.Failed));
            IList<TObject> assets = Resources.LoadAllAddressable(label, typeof(TObject)).Cast<TObject>().ToList();
            foreach (var asset in assets) callback?.Invoke(asset);
            return new AsyncOperationHandle<IList<TObject>>(new AddressablesOperation(assets, AsyncOperationStatus.Succeeded));
        }

        public static AsyncOperationHandle DownloadDependenciesAsync(IEnumerable keys, MergeMode mode, bool autoReleaseHandle)
        {
            var valid = keys != null && keys.Cast<object>().All(key => !string.IsNullOrEmpty(KeyOf(key)));
            return new AsyncOperationHandle(new AddressablesOperation(null, valid ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed));
        }

        public static void Release(AsyncOperationHandle handle)
        {
            if (handle.m_Operation == null) throw new InvalidOperationException("Attempting to use an invalid operation handle");
            handle.m_Operation.Release();
        }

        private static string KeyOf(object key)
        {
            switch (key)
            {
                case AssetReference reference:
                    return reference.RuntimeKeyIsValid() ? reference.AssetGUID : null;
                case AssetLabelReference label:
                    return label.labelString;
                default:
                    return key?.ToString();
            }
        }
    }
}

/*
 * This wraps the Singular SDK. Initialize loads a plugin prefab from Resources and starts the SDK
 * once. SetUserId and SendPurchase throw InvalidOperationException until Initialize has run.
 * GetProduct looks up products through the codeless IAP store listener and does not need
 * initialization.
 */
using System;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using UnityEngine.Purchasing;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.Plugins.Singular;

public sealed class SingularController : ISingularController
{
    private bool _isInitialized;
    private static readonly ILog Log = LogManager.CreateLog<SingularController>();

    public void Initialize()
    {
        if (_isInitialized)
        {
            return;
        }
        
        // In the editor the prefab and SDK are not set up, but the flag is still set so the
        // EnsureInitialized checks pass.
        if (Application.isEditor)
        {
            _isInitialized = true;
            return;
        }

        Log.Info("Initializing Singular plugin");
        // The prefab is instantiated before the SDK initialization call.
        Object.Instantiate(Resources.Load("Plugins/Singular"));
        SingularSDK.InitializeSingularSDK();
        
        _isInitialized = true;
    }

    public void SetUserId(string id)
    {
        EnsureInitialized();
        // Initialization is checked before the argument, so a blank id on an uninitialized
        // controller reports the initialization error.
        Ensure.NotBlank(id, nameof(id));
        SingularSDK.SetCustomUserId(id);
    }

    public void SendPurchase(Product product)
    {
        EnsureInitialized();
        Ensure.NotNull(product, nameof(product));
        SingularSDK.InAppPurchase(product);
    }

    public Product GetProduct(IapProductId id)
    {
        return GetProduct(id.Value);
    }
    
    public Product GetProduct(string id)
    {
        return CodelessIAPStoreListener.Instance.GetProduct(id);
    }
    
    void EnsureInitialized()
    {
        if (_isInitialized)
        {
            return;
        }

        throw new InvalidOperationException("SingularController not initialized yet.");
    }
}

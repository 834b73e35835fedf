/*
 * This is a MonoBehaviour IAP listener that queues completed store purchases and forwards them one
 * at a time to the player manager's Purchase. Purchases arriving before SetPlayerManager, or
 * during processing, stay queued. They are handled by a later ProcessPendingPurchases call or by
 * the drain loop already running.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Talvitec.Jas.Client.Purchases;

public class JasIapListener : MonoBehaviour, IJasIapListener
{
    /// <summary>
    /// This queue holds products received before a player manager was set or while a drain loop was
    /// running.
    /// </summary>
    private readonly Queue<Product> _pendingPurchases = new();
    private IPlayerManagerHighLevel _playerManager;
    private bool _isInitialized;
    private bool _isPurchaseInProgress;
    private static readonly ILog Log = LogManager.CreateLog<PlayerManagerHighLevel>();

    public void SetPlayerManager(IPlayerManagerHighLevel playerManager)
    {
        _playerManager = playerManager;
        // Setting the manager does not drain the queue by itself. Purchases queued earlier wait
        // until ProcessPendingPurchases is called.
        _isInitialized = true;
    }

    public async void OnPurchaseCompleted(Product product)
    {
        Log.Info("OnPurchaseCompleted event was received. Product: {0} ", product.definition.id);
        _pendingPurchases.Enqueue(product);

        // если плей-мен есть, и не текуце покупки
        if (_isInitialized && !_isPurchaseInProgress)
        {
            await ProcessPendingPurchases();
        }
        else
        {
            Log.Info("OnPurchaseCompleted event was received, but IAP listener is not initialized yet or purchase is in progress. Purchase will be processed later.");
        }
    }

    public async Task ProcessPendingPurchases()
    {
        Log.Info("Processing pending purchases. Purchase to process: {0}", _pendingPurchases.Count);
        // This flag stops two drain loops from running at once across awaits.
        if (_isPurchaseInProgress)
        {
            Log.Warn("Purchase is already in progress. Skipping processing.");
            return;
        }

        _isPurchaseInProgress = true;

        // The loop rechecks Count after each await, so products enqueued by OnPurchaseCompleted
        // during a purchase are processed in the same run.
        while (_pendingPurchases.Count > 0)
        {
            var product = _pendingPurchases.Dequeue();
            Log.Info("Processing purchase for product: {0}", product.definition.id);

            try
            {
                // A product whose purchase throws is logged and not re-queued, and the loop moves
                // on to the next product.
                await _playerManager.Purchase(product);
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        Log.Info("All pending purchases were processed.");
        _isPurchaseInProgress = false;
    }
}

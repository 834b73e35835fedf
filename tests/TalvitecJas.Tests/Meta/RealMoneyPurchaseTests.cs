using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Purchases;
using Talvitec.Jas.Meta.Model;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class RealMoneyPurchaseTests
    {
        /// <summary>
        /// A hard pack bought as CurrencyShopState buys it, with the scene's store listener handing
        /// completed purchases to JasIapListener and so to the player manager: billing answers
        /// unpaid, so nothing reaches the meta server and no currency is granted.
        /// </summary>
        [Fact]
        public async Task UnpaidHardPackGrantsNothing()
        {
            var client = await MetaClient.SignIn();
            var pack = client.PlayerManager.Config().CurrencyShopDescription.HardEntries.First();
            var store = CodelessIAPStoreListener.Instance;
            var scene = new GameObject("IAP");
            var storeListener = scene.AddComponent<IAPListener>();
            var jasIapListener = scene.AddComponent<JasIapListener>();
            jasIapListener.SetPlayerManager(client.PlayerManager);
            storeListener.onPurchaseComplete.AddListener(jasIapListener.OnPurchaseCompleted);
            PurchaseFailureReason? failure = null;
            storeListener.onPurchaseFailed.AddListener((_, reason) => failure = reason);
            var hard = client.PlayerManager.Wallet.Get(Currencies.Hard);

            store.InitiatePurchase(pack.IapProductId.Value);
            scene.SetActive(false);

            Assert.Equal(PurchaseFailureReason.PaymentDeclined, failure);
            Assert.Equal(hard, (await client.PlayerManager.Get(forceSync: true)).Wallet.Get(Currencies.Hard));
        }
    }
}

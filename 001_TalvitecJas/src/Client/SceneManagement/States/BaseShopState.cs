/*
 * Base class for shop states that sends a shop-tab analytics event on every entry, using the
 * subclass's ShopName and the source from the opener info. The opener info is cleared on exit, so
 * a later entry sends the event only if new data has been supplied.
 */
using Talvitec.Analytics.Client;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.SceneManagement.States
{
    public abstract class BaseShopState : BaseApplicationStateWithData<ShopOpenerInfo>
    {
        [CanBeNull] protected abstract string ShopName { get; }

        protected BaseShopState( ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard,
            analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            SendOpenAnalytics();
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            StateData = null;
        }

        /// <summary> Отправка аналитики об открытии тайла магазина. </summary>
        private void SendOpenAnalytics()
        {
            // Entering without opener info sends no event.
            if (StateData == null)
            {
                return;
            }

            AnalyticsClient.CreateEvent("shop_tab_open")
                .Set("tab", ShopName)
                .Set("source", StateData.Source)
                .Complete();
            AnalyticsClient.Flush();
        }
    }
}

/*
 * Labels where a shop was opened from as a single read-only Source string, which is passed along
 * with a shop state change.
 */
namespace Talvitec.Jas.Client.SceneManagement.States
{
    public sealed class ShopOpenerInfo
    {
        public readonly string Source;

        public ShopOpenerInfo(string source)
        {
            Source = source;
        }
        
        /// <summary>
        /// Each property builds a new instance on every read, so two reads are never the same
        /// reference; compare them by Source.
        /// </summary>
        public static ShopOpenerInfo AddCurrencyButton => new ShopOpenerInfo("add_currency_button");
        public static ShopOpenerInfo AddTokensButton => new ShopOpenerInfo("add_tokens_button");
        public static ShopOpenerInfo ShopsHub => new ShopOpenerInfo("shops_hub");
        public static ShopOpenerInfo Hangar => new ShopOpenerInfo("hangar");
        public static ShopOpenerInfo Armory => new ShopOpenerInfo("armory");
        public static ShopOpenerInfo MainScreenWidget => new ShopOpenerInfo("main_screen_widget");
        public static ShopOpenerInfo Quests => new ShopOpenerInfo("quests");
        public static ShopOpenerInfo ExpiredSubscriptionPopUp => new ShopOpenerInfo("expired_subscription_pop_up");
        public static ShopOpenerInfo HangarRebuild => new ShopOpenerInfo("hangar_rebuild");
        public static ShopOpenerInfo ItemBuyBackPopUp => new ShopOpenerInfo("item_buy_back_pop_up");
        public static ShopOpenerInfo PurchaseConfirmationPopUp => new ShopOpenerInfo("purchase_confirmation_pop_up");
    }
}

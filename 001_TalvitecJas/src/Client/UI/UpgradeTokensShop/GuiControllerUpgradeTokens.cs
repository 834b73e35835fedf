/*
 * Rebuilds the list of upgrade-token cards for one day from scratch on each Sync. Old click
 * subscriptions, model entries and asset holders are dropped first. Then one card controller is
 * created per entry, registered in the dictionary model under its position as a string key, and
 * synced. Each card's clicks are forwarded through this controller's OnClickEvent.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Shops;
using Talvitec.Jas.Meta.Model.Wallets;

namespace Talvitec.Jas.Client.UI.UpgradeTokensShop
{
    public class GuiControllerUpgradeTokens : GuiControllerComponentBaseWithInnerControllers<ModelComponentDictionaryComponentsContainer>
    {
        private GuiControllerUpgradeToken[] _tokens;

        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        public GameEvent<GameEventSimpleArg<string>> OnClickEvent { get; } = new GameEvent<GameEventSimpleArg<string>>();

        public void Sync(IReadOnlyCollection<UpgradeTokensShopDaySetEntry> tokens, JasWallet wallet, Talvitec.Jas.Meta.Model.Shops.UpgradeTokensShop tokensShop, bool unlocked)
        {
            _subscribeAggregator.Unsubscribe();

            // Clearing before re-adding keeps the keys "0", "1", … from colliding with those of
            // the previous Sync.
            Model.Model.Clear();

            // Assets are released before the token icon settings are fetched again from the lobby
            // resource context.
            ResourcesAggregator.ReleaseAllAssetHolders();

            var tokenIconsSettings = ResourcesAggregator
                .GetAsset<TokenIconsSettings>("Settings/TokenIconsSettings", "lobbyResourcesContext").Value;
            _tokens = new GuiControllerUpgradeToken[tokens.Count];
            
            var availableTokens = tokensShop.GetAvailableTokens();

            var index = 0;
            foreach (var token in tokens)
            {
                // Prefers the shop's currently available entry for the same token currency. If
                // there is none, the passed entry is used as it is.
                var availableToken = availableTokens.FirstOrDefault(e => e.UpgradeToken == token.UpgradeToken) ?? token;

                var controller = RegistryInnerController(new GuiControllerUpgradeToken());
                Model.Model.Add(index.ToString(), controller.Model.ComponentContainer.Value);
                controller.Sync(availableToken, wallet, tokenIconsSettings, unlocked);
                _tokens[index] = controller;
                _subscribeAggregator.ListenEvent(controller.OnClickEvent, HandleClick);

                index++;
            }
        }
        
        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Drops the card click subscriptions when this controller is uninitialised.
            _subscribeAggregator.Unsubscribe();
        }
        
        private void HandleClick(object sender, GameEventSimpleArg<string> args)
        {
            OnClickEvent.Dispatch(sender, args);
        }
    }
}

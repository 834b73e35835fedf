/*
 * Base controller for a currency-shop pack card. CustomInit registers the card's text, flag, image
 * and colour components under fixed string keys in the model's component container, along with a
 * nested rewards widget, and SyncPack later fills them from one pack. Derived cards must call
 * base.CustomInit before SyncPack, because SyncPack writes to fields that CustomInit assigns. The
 * card's name, icon and background colour all come from the first reward of the first group, while
 * the rewards widget receives the whole container.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;
using Zenject;

namespace Talvitec.Jas.Client.UI.CurrencyShop
{
    public abstract class GuiControllerCurrencyCard : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        /// <summary>
        /// Created per instance so derived cards can add their own event subscriptions to it, as
        /// the hard card does for its click.
        /// </summary>
        protected readonly SubscribeAggregator SubscribeAggregator = new SubscribeAggregator();
        
        ModelComponentText _name;
        ModelComponentBool _isRealPrice;
        ModelComponentBool _hasAppeal;
        ModelComponentText _appeal;
        ModelComponentBool _hasHighlight;
        ModelComponentImage _icon;
        ModelComponentColor _backgroundColor;

        GuiControllerRewardsWidget _rewardWidget;
        
        [Inject] protected ILocalizationManager localizationManager;

        protected override void CustomInit()
        {
            base.CustomInit();


            var modelContainer = Model.ComponentContainer.Value;
            _name = modelContainer.RegistryComponent("name", new ModelComponentText());
            _isRealPrice = modelContainer.RegistryComponent("isRealPrice", new ModelComponentBool());
            _hasAppeal = modelContainer.RegistryComponent("hasAppeal", new ModelComponentBool());
            _appeal = modelContainer.RegistryComponent("appeal", new ModelComponentText());
            _hasHighlight = modelContainer.RegistryComponent("hasHighlight", new ModelComponentBool());
            _icon = modelContainer.RegistryComponent("icon", new ModelComponentImage());
            _backgroundColor = modelContainer.RegistryComponent("backgroundColor", new ModelComponentColor());
            // The widget gets the same container so it can register its own sub-container under
            // the "rewards" key there.
            _rewardWidget = RegistryInnerController(new GuiControllerRewardsWidget("rewards", modelContainer));
        }

        protected void SyncPack(CurrencyShopPackEntry packEntry, IProgressionViewDescription progressionViewDescription, RewardsContainer rewardsContainer, bool isRealPrice)
        {
            // There must be at least one group, and it must have at least one entry; indexing an
            // empty list throws before any component is written.
            var firstGroup = rewardsContainer.Groups[0];
            var firstGroupEntry = firstGroup.Entries[0];
            var image = progressionViewDescription.GetViewDescriptionParamForContainer<ViewImageComponent>("image", rewardsContainer, firstGroupEntry.Thing);
            var description = progressionViewDescription.GetViewDescriptionParamForContainer<ViewTextComponent>("shortDescription", rewardsContainer, firstGroupEntry.Thing);
            var color = progressionViewDescription.GetViewDescriptionParamForContainer<ViewColorComponent>("color", rewardsContainer, firstGroupEntry.Thing);
            
            _name.Text.Value = localizationManager.GetTranslate(description.Text);
            _isRealPrice.Value.Value = isRealPrice;
            // When the pack has no appeal key, only the flag is cleared, and _appeal keeps
            // whatever text an earlier sync left in it.
            _hasAppeal.Value.Value = packEntry.AppealLocalizationKey.HasValue;
            if (_hasAppeal.Value.Value)
            {
                // Inside this branch the key is present, so GetOrElse only unwraps it.
                _appeal.Text.Value = localizationManager.GetTranslate(packEntry.AppealLocalizationKey.GetOrElse(string.Empty));
            }
            _hasHighlight.Value.Value = packEntry.HasHighlight;
            _icon.Img.Value = image.Image;
            _backgroundColor.Value.Value = color.Color;
            
            _rewardWidget.Sync(rewardsContainer);
        }
    }
}

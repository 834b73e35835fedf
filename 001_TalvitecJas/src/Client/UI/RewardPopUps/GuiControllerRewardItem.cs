/*
 * Fills one reward row's view from a reward and its container: name, icon, amount text, tint, and
 * an optional origin label tinted by rarity. CustomInit must run before any setter, because it
 * resolves the named components from the model's container and loads the rarity settings.
 * SetupReward reads each visual through IProgressionViewDescription lookups. When a lookup is
 * missing, the amount falls back to RewardThingCountResolver and the tint falls back to GetColor.
 * The faction view description used by GetColor is loaded on first need and cleared in
 * CustomUninit, so a later use loads it again.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.Progression;
using Talvitec.Jas.Meta.Model.Rewards;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.RewardPopUps
{
    public sealed class GuiControllerRewardItem : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        [Inject] private readonly ILocalizationManager _localization;
        [Inject] private readonly RewardThingCountResolver _countResolver;

        private ModelComponentText _name;
        private ModelComponentImage _icon;
        private ModelComponentText _amount;
        private ModelComponentBool _isVisible;
        private ModelComponentColor _color;
        private FactionsViewDescription _factionsViewDescription;
        private ModelComponentFloat _alpha;
        private ModelComponentBool _hasRewardOrigin;
        private ModelComponentColor _rewardOriginColor;
        private ModelComponentText _rewardOriginText;
        private RaritySettings _raritySettings;

        protected override void CustomInit()
        {
            base.CustomInit();
            var container = Model.ComponentContainer.Value;

            _name = container.Text("name");
            _icon = container.Image("icon");
            _amount = container.Text("amount");
            _isVisible = container.Bool("isVisible");
            _color = container.Color("color");
            _alpha = container.Float("alpha");
            _hasRewardOrigin = container.Bool("hasRewardOrigin");
            _rewardOriginColor = container.Color("rewardOriginColor");
            _rewardOriginText = container.Text("rewardOriginText");

            // Loaded once per init from the common UI context; only SetupReward's origin label
            // uses it.
            _raritySettings = ResourcesAggregator.GetAsset<RaritySettings>("Settings/RaritySettings", "commonUiResourceContext").Value;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Clearing the cache makes the next GetColor call reload the asset, possibly from a
            // different resourceContext.
            _factionsViewDescription = null;
        }

        public void SetVisible(bool isActive)
        {
            _isVisible.Value.Value = isActive;
        }
        
        public void SetAlpha(float alpha)
        {
            _alpha.Value.Value = alpha;
        }

        /// <summary>
        /// All output goes into the model components; the "name" and "image" parameters are read
        /// without a Try form, while amount, tint and origin have fallbacks or can be hidden.
        /// </summary>
        public void SetupReward(RewardsContainer rewardsContainer, IRewardThing rewardThing, IProgressionViewDescription progressionDescription, bool tryToShowRewardOriginInfo = false, string resourceContext = "lobbyResourcesContext")
        {
            var text = progressionDescription.GetViewDescriptionParam<ViewTextComponent>("name", rewardsContainer, rewardThing);
            _name.Text.Value = _localization.GetTranslate(text.Text);
            
            var icon = progressionDescription.GetViewDescriptionParam<ViewImageComponent>("image", rewardsContainer, rewardThing);
            _icon.Img.Value = icon.Image;
            
            var customText = progressionDescription.TryGetViewDescriptionParam<ViewTextComponent>("countCustomLocalizationKey", rewardsContainer, rewardThing, out var customAmount);
            // A custom localization key wins; otherwise the resolver formats the count from the
            // reward itself.
            _amount.Text.Value = customText ? _localization.GetTranslate(customAmount.Text) : _countResolver.GetText(rewardThing);
            
            var hasColor = progressionDescription.TryGetViewDescriptionParam<ViewColorComponent>("imageColor", rewardsContainer, rewardThing, out var colorComponent);
            // An explicit "imageColor" parameter overrides GetColor's faction or white default.
            _color.Value.Value = hasColor ? colorComponent.Color : GetColor(rewardThing, resourceContext);

            // The non-short-circuit & runs both container lookups even when the flag is false, so
            // both out values are always assigned; the origin shows only if the name lookup, the
            // rarity lookup and tryToShowRewardOriginInfo are all true.
            var hasRewardOrigin = progressionDescription.TryGetViewDescriptionParamForContainer<ViewTextComponent>("name", rewardsContainer, rewardThing, out var origin, true)
                                  & progressionDescription.TryGetViewDescriptionParamForContainer<ViewRarityComponent>("rarity", rewardsContainer, rewardThing, out var rarity, true)
                                  & tryToShowRewardOriginInfo;
            _hasRewardOrigin.Value.Value = hasRewardOrigin;

            // origin and rarity are read only here, where both lookups succeeded; otherwise the
            // previous origin text and colour stay in the model behind the false flag.
            if (hasRewardOrigin)
            {
                _rewardOriginText.Text.Value = _localization.GetTranslate(origin.Text);
                _rewardOriginColor.Value.Value = _raritySettings.GetRarityColor(rarity.Rarity);
            }
        }

        /// <summary>
        /// Returns white for anything but RewardThingFactionExp, and the faction's colour
        /// otherwise; resourceContext matters only on the call that fills the cache.
        /// </summary>
        private Color GetColor(IRewardThing rewardThing, string resourceContext)
        {
            if (!(rewardThing is RewardThingFactionExp factionExp))
                return Color.white;
            if (_factionsViewDescription == null)
                _factionsViewDescription = ResourcesAggregator.GetAsset<FactionsViewDescription>("faction/factions_view_description", resourceContext).Value;
            return _factionsViewDescription.GetColor(factionExp.Faction);
        }
    }
}

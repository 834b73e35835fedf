/*
 * Controls the reward pop-up. CustomInit binds named view-model fields, starts the animation speed
 * at 1 and wires the skip and claim buttons. LoadResources sets the resource context and the
 * progression asset, and both are read while cards are set up. InitRewards starts a coroutine that
 * fades in one card per reward thing, then disables skipping and fades in the buttons block.
 * Pressing skip raises the animation speed above 1, which ends every remaining wait at its next
 * check, so the rest of the cards appear at once. InitLevelUp also fills in the level, colour and
 * faction experience fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Services.ResourcesStorageService;
using UnityEngine;
using RewardsCollection = Talvitec.Jas.Client.SceneManagement.LevelUpRewards.RewardsCollection;

namespace Talvitec.Jas.Client.UI.RewardPopUps {
    public sealed class GuiControllerRewardScreen : GuiControllerShooterBase<ModelsComponentContainer> {
        private static readonly ILog Log = LogManager.CreateLog<GuiControllerRewardScreen>();

        private ModelComponentText _currentExp;
        private ModelComponentText _factionName;
        private ModelComponentText _level;
        private ModelComponentText _nextExp;
        private ModelComponentText _header;
        private ModelComponentText _rewardOrigin;
        private ModelComponentFloat _progress;
        private GuiControllerRewardItem[] _items;
        private IResourceRequestHandle<IProgressionViewDescription> _progressionViewHolder;
        private string _resourceContext;
        private GuiControllersComponentContainer _innerContainer;
        private ModelComponentColor _factionColor;
        private ModelComponentText _newLevel;
        private ModelComponentBool _isAccountLevelUp;
        private ModelComponentFloat _animationSpeed;
        private ModelComponentFloat _cardAnimationDuration;
        private ModelComponentDictionaryComponentsContainer _viewsContainer;
        private ModelComponentBool _isButtonsBlockEnabled;
        private ModelComponentBool _isSkipButtonEnabled;
        private ModelComponentFloat _delayBetweenCardsAnimations;
        private ModelComponentFloat _buttonsBlockFadeDuration;
        private ModelComponentFloat _buttonsBlockAlpha;
        private ModelComponentFloat _cardsAnimationStartDelay;
        /// <summary>
        /// Running count of cards created during one showing, across all containers. Its string
        /// form is the key of each item controller and view entry. It is reset to 0 after the start
        /// delay.
        /// </summary>
        private int _rewardIndex;

        private IProgressionViewDescription ProgressionDescription => _progressionViewHolder.Value;

        /// <summary>
        /// Only a speed above 1 counts as a skip. CustomInit sets it to 1 and HandleAnimationSkip
        /// sets it to 100. No shown code lowers it again.
        /// </summary>
        private bool AnimationSkipRequested => _animationSpeed.Value.Value > 1; // default is 1

        protected override void CustomInit() {
            base.CustomInit();

            _level = ViewModel.Text("level");
            _newLevel = ViewModel.Text("newLevel");
            _factionName = ViewModel.Text("factionName");
            _currentExp = ViewModel.Text("currentExp");
            _nextExp = ViewModel.Text("nextExp");
            _header = ViewModel.Text("header");
            _rewardOrigin = ViewModel.Text("rewardOrigin");
            _header.Text.Value = localization.GetTranslate("general_rewards_title");
            _rewardOrigin.Text.Value = localization.GetTranslate("rewards_screen_reward_origin");
            _isAccountLevelUp = ViewModel.Bool("isAccountLevelUp");
            _viewsContainer = ViewModel.Container("rewardsContainer");
            _progress = ViewModel.Float("progress");
            _factionColor = ViewModel.Color("factionColor");
            _isButtonsBlockEnabled = ViewModel.Bool("isButtonsBlockEnabled");
            _isSkipButtonEnabled = ViewModel.Bool("isSkipButtonEnabled");
            _cardAnimationDuration = ViewModel.Float("cardAnimationDuration");
            _delayBetweenCardsAnimations = ViewModel.Float("delayBetweenCardsAnimations");
            _buttonsBlockFadeDuration = ViewModel.Float("buttonsBlockFadeDuration");
            _buttonsBlockAlpha = ViewModel.Float("buttonsBlockAlpha");
            _cardsAnimationStartDelay = ViewModel.Float("cardsAnimationStartDelay");
            _animationSpeed = ViewModel.Float("animationSpeed");
            // Starting at 1 keeps AnimationSkipRequested false until the skip button is clicked.
            _animationSpeed.Value.Value = 1;
            _isSkipButtonEnabled.Value.Value = true;

            var clickedAnimationSkip = ViewModel.Clicked("skipAnimationButton");

            SubscribeAggregator.ListenEvent<GameEventArgs>(clickedAnimationSkip.OnEvent, HandleAnimationSkip);

            // The inner container holds the claim button and, later, one registered item
            // controller per card.
            _innerContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            var button = _innerContainer.RegistryComponent("claimButton", new GuiComponentButton());
            // Claim clicks are re-raised through OnClaim, which is the event callers subscribe to.
            SubscribeAggregator.Redispatch(button.OnClick, OnClaim);
        }

        private void HandleAnimationSkip(object sender, GameEventArgs args) {
            // Only the comparison against 1 in AnimationSkipRequested matters, so any value above
            // 1 would skip.
            _animationSpeed.Value.Value = 100f;
        }

        public void LoadResources(string resourceContext) {
            _resourceContext = resourceContext;
            // ProgressionDescription reads this handle for every card. Until LoadResources runs,
            // the field is null.
            _progressionViewHolder = _resourcesAggregator.GetAsset<IProgressionViewDescription>("progressions/account_progression_reward_config", resourceContext);
        }

        public void InitLevelUp(AccountProgression progression, Maybe<Faction> faction, int level) {
            _level.Text.Value = level.ToString();
            _newLevel.Text.Value = (level + 1).ToString();
            // An empty Maybe means an account-wide level-up rather than a faction one.
            _isAccountLevelUp.Value.Value = !faction.HasValue;
            // Uses _resourceContext, so LoadResources must be called first.
            var factionViewHolder = _resourcesAggregator.GetAsset<FactionsViewDescription>("faction/factions_view_description", _resourceContext);
            // Uses the faction's colour when a faction is present, otherwise white.
            _factionColor.Value.Value = faction.Map(factionViewHolder.Value.GetColor).GetOrElse(Color.white);

            InitFaction(progression, faction, level);

            var rewards = GetRewards(progression, faction, level);
            InitRewards(rewards);
        }

        public void SetHeader(string headerKey) {
            _header.Text.Value = localization.GetTranslate(headerKey);
        }

        public void SetRewardOriginHeader(string headerKey) {
            _rewardOrigin.Text.Value = localization.GetTranslate(headerKey);
        }

        public void InitRewards(RewardsContainer container) {
            InitRewards(new RewardsCollection(container));
        }

        public void InitRewards(RewardsCollection rewardsCollection) {
            StartSingleProcess(ShowAnimationProcess(rewardsCollection), nameof(InitRewards));
        }

        private IEnumerator ShowAnimationProcess(RewardsCollection rewardsCollection) {
            // Hides the buttons block until every card has been shown.
            _buttonsBlockAlpha.Value.Value = 0;
            yield return WaitRespectAnimationSkip(_cardsAnimationStartDelay.Value.Value);
            _rewardIndex = 0;

            foreach (var unpackedRewardsContainer in rewardsCollection) {
                var container = unpackedRewardsContainer.Container;
                var things = unpackedRewardsContainer.Things;
                // When the collection holds more than one container, true is passed to each card's
                // SetupReward.
                yield return ShowOneContainer(container, things, rewardsCollection.Length > 1);
            }

            // Once all cards are out, skipping has nothing left to shorten.
            _isSkipButtonEnabled.Value.Value = false;

            var baseDuration = _buttonsBlockFadeDuration.Value.Value;
            float fadeDuration = baseDuration;
            // Alpha follows the elapsed fraction. With baseDuration 0.5 and 0.2 s elapsed, 0.3
            // remains and alpha becomes 0.4. Max(0) keeps alpha at or below 1. A duration of 0 or
            // less runs no callback, so there is no division by zero.
            yield return WaitRespectAnimationSkip(baseDuration, () => {
                fadeDuration -= Time.deltaTime;
                _buttonsBlockAlpha.Value.Value = 1 - fadeDuration.Max(0) / baseDuration;
            });
            // Set explicitly because a skip or the last frame can end the wait with alpha still
            // below 1.
            _buttonsBlockAlpha.Value.Value = 1;
            _isButtonsBlockEnabled.Value.Value = true;
        }

        private IEnumerator ShowOneContainer(RewardsContainer container, IEnumerable<IRewardThing> things, bool hasMoreThanOneContainer) {
            var baseDuration = _cardAnimationDuration.Value.Value;

            foreach (IRewardThing thing in things) {
                var childIndex = _rewardIndex.ToString();
                // The same string index, for example "0" or "1", keys both the inner controller
                // and its entry in the views container, which is how the view finds the card.
                var itemController = _innerContainer.Registry<GuiControllerRewardItem>(childIndex);
                _viewsContainer.Model.Add(childIndex, itemController.Model.ComponentContainer.Value);
                itemController.SetVisible(true);
                // Each card starts fully transparent before its fade-in.
                itemController.SetAlpha(0);

                // Reward kinds that throw NotImplementedException are logged and the card still
                // fades in. Any other exception ends the coroutine.
                try {
                    itemController.SetupReward(container, thing, ProgressionDescription, hasMoreThanOneContainer, _resourceContext);
                }
                catch (System.NotImplementedException e) {
                    Log.Error(e, "Reward isn't supported yet");
                }

                float fadeDuration = baseDuration;
                yield return WaitRespectAnimationSkip(baseDuration, () => {
                    fadeDuration -= Time.deltaTime;
                    itemController.SetAlpha(1 - fadeDuration.Max(0) / baseDuration);
                });
                itemController.SetAlpha(1);
                // Incremented only after the card is finished, so the next card gets a new key.
                _rewardIndex++;
                yield return WaitRespectAnimationSkip(_delayBetweenCardsAnimations.Value.Value);
            }
        }

        /// <summary>
        /// Counts down the given seconds by frame time. It checks for a skip before each frame
        /// yield and calls onUpdate after each frame. With seconds at 0 or below, it returns at
        /// once without calling onUpdate. Waiting 0.1 s at 60 frames per second takes about 6
        /// frames.
        /// </summary>
        private IEnumerator WaitRespectAnimationSkip(float seconds, System.Action onUpdate = null) {
            for (var timer = seconds; timer > 0; timer -= Time.deltaTime) {
                if (AnimationSkipRequested)
                    yield break;
                yield return null;
                onUpdate?.Invoke();
            }
        }

        /// <summary>
        /// The level indexes the account-wide entries when there is no faction, and the faction's
        /// own entries when there is one.
        /// </summary>
        private static RewardsContainer GetRewards(AccountProgression progression, Maybe<Faction> mayBeFaction, int level) {
            if (!mayBeFaction.TryGet(out Faction faction))
                return progression.Description.Entries[level].Rewards;

            return progression[faction].Description.Entries[level].Rewards;
        }

        /// <summary>
        /// Without a faction, the method returns early and the faction texts keep their previous
        /// values.
        /// </summary>
        private void InitFaction(AccountProgression progression, Maybe<Faction> mayBeFaction, int level) {
            if (!mayBeFaction.TryGet(out Faction faction))
                return;

            FactionProgression view = progression[faction];

            _currentExp.Text.Value = view.TotalExp.ToString();

            // The next experience target comes from the entry GetNextOrMax returns for this level.
            FactionProgressionDescription.Entry nextEntry = view.Description.GetNextOrMax(level);
            _nextExp.Text.Value = nextEntry.Exp.ToString();
            _progress.Value.Value = view.ProgressToNextLevel();
            _factionName.Text.Value = localization.GetFactionName(faction);
        }

        /// <summary>
        /// Raised when the claim button is clicked, through the redispatch set up in CustomInit.
        /// </summary>
        public GameEvent<GameEventArgs> OnClaim { get; } = new GameEvent<GameEventArgs>();
    }
}

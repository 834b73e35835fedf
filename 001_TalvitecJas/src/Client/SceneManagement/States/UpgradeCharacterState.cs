/*
 * Specializes the item upgrade screen for a character. On enter it loads the faction perk,
 * specialization and parameter view assets for the character named by data.ItemId, fills the
 * screen, places the character in the selected hangar slot and shows the currency bar with that
 * character's gameplay tokens. An upgrade runs as a coroutine that sends the upgrade command,
 * waits for it, then syncs the screen again from the player state. On exit the hangar slot is
 * rebuilt from the player state and the current faction.
 */
using System.Collections;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Zenject;
using static Talvitec.Jas.Client.SceneManagement.ApplicationContext;

namespace Talvitec.Jas.Client.SceneManagement.States
{
    public class UpgradeCharacterState : UpgradeItemState
    {
        /// <summary>
        /// Raised by Redispatch in CustomEnter when the currency bar's add-currency or add-tokens
        /// buttons are clicked, so listeners outside this state receive those clicks.
        /// </summary>
        public GameEvent<GameEventArgs> OnToCurrencyShopRequest { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnToTokensShopRequest { get; } = new GameEvent<GameEventArgs>();
        
        private const string ScreenNameLocalizationKey = "upgrade_character_screen_name"; 
        [Inject] private readonly FactionViewService _factionViewService; 
        
        public UpgradeCharacterState(IAnalyticsClient analyticsClient)
            : base(analyticsClient) { }
        
        protected override void CustomEnter()
        {
            base.CustomEnter();
            // Every lookup below depends on this id, so a missing id fails here with a message
            // instead of failing later.
            if (data.ItemId == null) throw new System.Exception($"{GetType()}. Must be setup selected character id");
            
            Character character = PlayerManager.PlayerState.Characters.GetCharacter(data.ItemId);
            string factionPath = ResourcesPathUtils.MakeFactionPath(character.Description.Faction.Get().Name);
            // The faction asset is cast to IPerkDescriptions; an asset of another type throws
            // InvalidCastException here.
            IPerkDescriptions factionPerksDescriptions = (IPerkDescriptions)LoadAsset<ScriptableObject>(factionPath, lobbyResourcesContext);
            ISpecializationDescriptions specializationDescriptions = LoadAsset<GameObject>(
                ResourcesPathUtils.MakeCharacterViewDescriptionPath(character.Description.Id.Value), lobbyResourcesContext).GetComponent<ISpecializationDescriptions>();
            
            string paramsDescriptionPath = "CharactersViewDescription/ParamsDescription";
            ParameterViewDescription parameterViewDescription = LoadAsset<GameObject>(paramsDescriptionPath, lobbyResourcesContext)
                .GetComponent<ParameterViewDescription>();
            
            CreateScreen(character, character.Description, parameterViewDescription, factionPerksDescriptions, specializationDescriptions);

            screen.SetIsCharacterUpgrade(true);
            screen.NavigationWidget.SetScreenName(ScreenNameLocalizationKey);
            screen.DetailCharacterController.Sync(character);
            // The description panel, the ability info panel and the remove button are all hidden
            // on this screen.
            screen.DetailCharacterController.HasDescription.Value.Value = false;
            screen.DetailCharacterController.HasAbilityInfo.Value.Value = false;
            screen.DetailCharacterController.SetRemoveButtonState(false);

            // The hangar slot shows this character only while the screen is open; RestoreSlot
            // rebuilds the slot from the player state on exit.
            HangarService.ReplaceCharacterAtSlot(HangarModel.SelectedCharacterSlot, character);
            
            string characterViewDescriptionPath = ResourcesPathUtils.MakeCharacterViewDescriptionPath(character.Description.Id.Value);
            IViewCharacterDescription characterDescription = LoadAsset<GameObject>(characterViewDescriptionPath, lobbyResourcesContext)
                .GetComponent<IViewCharacterDescription>();
            // Which token currencies appear depends on the character's gameplay type, passed by
            // its string name.
            Talvitec.Meta.Engine.Core.Engine.Model.Currency[] currencies = TokensProvider.GetTokens(characterDescription.GameplayType.ToString());
            CurrenciesView.ShowWithTokens(currencies);

            SubscribeAggregator.Redispatch(CurrenciesView.OnAddCurrenciesClicked, OnToCurrencyShopRequest);
            SubscribeAggregator.Redispatch(CurrenciesView.OnAddTokensClicked, OnToTokensShopRequest);
        }
        
        protected override void CustomExit()
        {
            base.CustomExit();
            RestoreSlot();
        }

        /// <summary>
        /// The character is the upgradable item, and its description supplies the trait.
        /// </summary>
        protected override (IUpgradableItem item, UpgradableItemDescriptionTrait trait) GetUpgradableItem()
        {
            Character character = PlayerManager.PlayerState.Characters.GetCharacter(data.ItemId);
            return (character, character.Description);
        }

        protected override IEnumerator UpgradeCharacterProcess(Maybe<int> selectedBranch)
        {
            Character character = PlayerManager.PlayerState.Characters.GetCharacter(data.ItemId);
            IUpgradableItem item = character;
            // The entry for the next level decides the command. Only a Perk level sends the
            // selected branch; any other kind ignores it. Example: at level 3 the level-4 entry
            // is checked.
            UpgradeItemCommandV1 command = item.UpgradableTrait.Description.GetLevelEntry(item.Level() + 1).Kind != UpgradeKind.Perk
                    ? UpgradeItemCommandV1.Create(character, Maybe<int>.None)
                    : UpgradeItemCommandV1.Create(character, selectedBranch);
            var playerTask = PlayerManager.ExecuteCommand(command);
            yield return playerTask.WaitWithCoroutine();
            
            // The character is looked up again after the command, so the sync below uses the state
            // the player manager holds after the upgrade.
            character = PlayerManager.PlayerState.Characters.GetCharacter(data.ItemId);
            item = character;
            screen.DetailCharacterController.Sync(character);
            screen.DetailCharacterController.SetRemoveButtonState(false);
            
            Sync(character, character.Description);
            // Selects the entry for the new level minus one. Example: after an upgrade from level
            // 3 to level 4 the argument is 3.
            HandleLevelSelected(this, new GameEventSimpleArg<int>(item.Level() - 1));
            screen.NoticeUpgradeTaken(character, selectedBranch);
            
            // Reported after the screen is updated, using the character's description id.
            MetaTutorialEvents.NotifyItemUpgraded(character.Description.Id.Value);
        } 
        /// <summary>
        /// Called from CustomExit after the base exit has run.
        /// </summary>
        private void RestoreSlot()
        {
            HangarService.UpdateSlot(PlayerManager.PlayerState, _factionViewService.CurrentFaction.Value, HangarModel.SelectedCharacterSlot);
        }
    }
}

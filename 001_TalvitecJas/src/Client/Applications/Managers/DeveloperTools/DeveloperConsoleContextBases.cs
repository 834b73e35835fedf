/*
 * Two developer-console contexts register cheat commands: the Meta one changes player state, shows
 * reward screens and starts purchases, and the Offers one shifts the client clock used for offers.
 * Each context registers itself with the console manager in its constructor and unregisters in
 * Dispose, and its Activate override binds prefixed command names to private handlers. Most Meta
 * handlers build a command object and pass it to the high-level player manager; the rest act
 * directly on PlayerPrefs, the tutorial and locked-content managers, matchmaking cheat statics,
 * the GUI manager or the Unity IAP store listener. The Offers context keeps its hour offset in
 * PlayerPrefs, so it carries over into later sessions.
 */
using System;
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.MatchMaking;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.RateUs;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.RewardPopUps;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Purchases;
using UnityEngine;
using UnityEngine.Purchasing;
using Zenject;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools
{
	/// <summary>
	/// Console context whose command names all start with "Meta.".
	/// </summary>
	public sealed class MetaDeveloperConsoleContext : DeveloperConsoleContextBase, IDisposable
	{
		/// <summary>
		/// Zenject fills [Inject] fields after the constructor has run, so only the command
		/// handlers use these, never the constructor.
		/// </summary>
		[Inject] readonly IPlayerManagerHighLevel _playerManagerHighLevel;
		[Inject] readonly IGuiManager _guiManager;
		[Inject] readonly RateUsManager _rateUsManager;

		readonly IManagerDevelopersConsole _developersConsole;
		readonly IAuthFactorManager _authFactorManager;
		readonly ITutorialLockedContentManager _lockedContentManager;
		readonly IMetaTutorialController _metaTutorialController;

		const string Prefix = "Meta.";

		public MetaDeveloperConsoleContext(
			IManagerDevelopersConsole developersConsole, IAuthFactorManager authFactorManager, 
			ITutorialLockedContentManager lockedContentManager, IMetaTutorialController metaTutorialController)
		{
			_developersConsole = developersConsole;
			_authFactorManager = authFactorManager;
			_lockedContentManager = lockedContentManager;
			_metaTutorialController = metaTutorialController;

			// Registering happens as soon as the context is constructed; Dispose undoes it with
			// DeactivateContext on the same console.
			_developersConsole.ActivateContext(this);
		}

		public void Dispose()
		{
			_developersConsole.DeactivateContext(this);
		}

		public override void Activate()
		{
			// The untyped RegistryCommand binds parameterless handlers, and the generic
			// this.RegistryCommand<...> forms bind handlers that take arguments of the listed
			// types.
			RegistryCommand($"{Prefix}DeletePlayer", "Delete player info and force quit app", DeletePlayerCheat);
			RegistryCommand($"{Prefix}ClearPrefs", "Delete all player prefs", ClearPrefs);
												   
			RegistryCommand($"{Prefix}FinishMetaTutor", "Instantly complete meta tutorial", CompleteMetaTutorial);
			RegistryCommand($"{Prefix}GrantAndUnlockAll", "Executes a bunch of cheat commands to unlock most of game things and feature",
				GrantAndUnlockAll);

			// Generic type arguments match the handler's parameter list in order, e.g. <string,
			// int> for GrantCurrency(currency, amount).
			this.RegistryCommand<string, int>($"{Prefix}GrantCurrency", "Grants currency to current player", GrantCurrency);
			this.RegistryCommand<string>($"{Prefix}SetMap", "Set map for next battles", SetMapCheat);
			this.RegistryCommand<string>($"{Prefix}SetGameMode", "Set game mode for next battles", SetGameMode);

			this.RegistryCommand<string>($"{Prefix}BuyCharacter", "Buy character", BuyCharacter);
			this.RegistryCommand<string>($"{Prefix}BuyWeapon", "Buy weapon", BuyWeapon);

			RegistryCommand($"{Prefix}FinishMetaTutor", "Instantly complete meta tutorial", CompleteMetaTutorial);

			this.RegistryCommand<FactionType, int, bool>($"{Prefix}GrantFactionExp", "Grants faction exp to current player", GrantFactionExp);

			RegistryCommand($"{Prefix}GrantAllCharacters", "Grant all characters to player's inventory", GrantAllCharacters);
			RegistryCommand($"{Prefix}GrantAllWeapons", "Grant all weapons to player's inventory", GrantAllWeapons);
			this.RegistryCommand<string>($"{Prefix}GrantQuest", "Forcibly grant the quest bypassing all the rules of quests generation", GrantQuest);
			this.RegistryCommand<string>($"{Prefix}CompleteQuest", "Forcibly complete quest", CompleteQuest);

			this.RegistryCommand<LockableContent>($"{Prefix}Unlock", "Unlock content locked by meta tutorial. Change screen after this cheat execution", Unlock);
			this.RegistryCommand<int, bool>($"{Prefix}GrantCurrencyAndFactionExp", "Grant a lot of all currencies, upgrade tokens and factions exp", 
				GrantCurrencyAndFactionExp);

			this.RegistryCommand<int>($"{Prefix}SetBattlesCount", "Sets count of player battles", SetBattlesCount);

			this.RegistryCommand<FactionType, int>($"{Prefix}ShowFactionLevelUp", "Show level up screen for faction", ShowFactionLevelUp);
			this.RegistryCommand<int>($"{Prefix}ShowAccountLevelUp", "Show level up screen for account", ShowAccountLevelUp);

			RegistryCommand($"{Prefix}ShowManyRewards", "Show rewards screen with a lot of cards", ShowManyRewards);

			this.RegistryCommand<string>($"{Prefix}Buy", "Make inapp purchase", MakeInAppPurchase);

			RegistryCommand($"{Prefix}RateUsClearPrefs", "Clear rate us prefs", ClearRateUsPrefs);

			this.RegistryCommand<int>($"{Prefix}Leagues.ApplyMarks", "Applies specified leagues marks count to player (can be positive or negative)", LeaguesApplyMarks);
			
			this.RegistryCommand<string>($"{Prefix}BuyProduct", "Buy specified product by sku", BuyProduct);
			this.RegistryCommand<SubscriptionTier>($"{Prefix}BuySubscription", "Buy specified subscription", BuySubscription);
			RegistryCommand($"{Prefix}FinishSubscription", "Finish current subscription", FinishSubscription);
		}

		void ClearRateUsPrefs()
		{
			// Removes only these two keys, so unlike ClearPrefs it keeps all other prefs and does
			// not restart the app.
			PlayerPrefs.DeleteKey("RateUsShowed");
			PlayerPrefs.DeleteKey("BattlesCountRetryShowRateUsKey");
		}


		/// <summary>
		/// async void, so the console call returns at the first await and the remaining commands
		/// run afterwards with no task for the caller to observe.
		/// </summary>
		async void GrantAndUnlockAll()
		{
			// Set before any grant and never reset here, so it stays on for the rest of the
			// session.
			LevelUpControllerSetup.DisableMessagesInCurrentSession = true;
			
			// Completes the tutorial synchronously before any player command is sent.
			CompleteMetaTutorial();
			// Each command waits for the one before: the player manager runs one task at a time.
			await _playerManagerHighLevel.ExecuteCommand(new GrantCurrencyAndFactionExpCommand {Amount = 100000, SkipLevelRewards = true}, false);
			// Five grant-all-characters commands and then ten grant-all-weapons commands, each
			// awaited before the next.
			for (var i = 0; i < 5; i++)
				await _playerManagerHighLevel.ExecuteCommand(new GrantAllCharactersCheatCommand(), false);
			for (var i = 0; i < 10; i++)
				await _playerManagerHighLevel.ExecuteCommand(new GrantAllWeaponsCheatCommand(), false);
			await _playerManagerHighLevel.ExecuteCommand(new SetBattlesCountCommand {BattlesCount = 10}, false);
		}

		/// <summary>
		/// The default id applies only when a caller omits the argument; the returned task is not
		/// awaited, so the handler returns before the purchase finishes.
		/// </summary>
		void BuyCharacter(string characterDescriptionId = "spitfire")
		{
			var command = new BuyCharacterCommand {CharacterDescriptionId = characterDescriptionId};
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		void BuyWeapon(string weaponDescriptionId = "bastion_javelin")
		{
			var command = new BuyWeaponCommand {WeaponDescriptionId = weaponDescriptionId};
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		/// <summary>
		/// Stores the name with no check; it is picked up from the static when later battles are
		/// matched.
		/// </summary>
		static void SetMapCheat(string mapName)
		{
			MatchMakingServiceCheat.Map = mapName;
		}

		static void SetGameMode(string gameModeName)
		{
			// An unknown name is logged as an error but still stored on the next line.
			if (!GameMode.TryParse(gameModeName, out _))
			{
				Debug.LogError($"Unknown game mode: {gameModeName}");
			}
			MatchMakingServiceCheat.GameMode = gameModeName;
		}
		
		void DeletePlayerCheat()
		{
			// Clears the stored auth factors before restarting, so the app comes back up without
			// them.
			_authFactorManager.ClearPlayerAuthFactors();
			CheatsHelper.RestartApp();
		}

		static void ClearPrefs()
		{
			// Deletes every key, including the offers time offset and the rate-us keys, and then
			// restarts.
			PlayerPrefs.DeleteAll();
			CheatsHelper.RestartApp();
		}

		void GrantCurrency(string currency, int amount)
		{
			var command = new GrantCurrencyCheatCommand {Currency = currency, Amount = amount};
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		void GrantFactionExp(FactionType faction, int amount, bool skipLevelRewards = true)
		{
			// The console passes a FactionType, which FactionUtils converts to the Faction the
			// command expects.
			var command = GrantFactionExpCheatCommand.Create(FactionUtils.ToFaction(faction), amount, skipLevelRewards);
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		/// <summary>
		/// With no arguments this sends the same values GrantAndUnlockAll uses: 100000 and skipped
		/// level rewards.
		/// </summary>
		void GrantCurrencyAndFactionExp(int amount = 100000, bool skipLevelRewards = true)
		{
			var command = new GrantCurrencyAndFactionExpCommand {Amount = amount, SkipLevelRewards = skipLevelRewards};
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		void GrantAllCharacters()
		{
			var command = new GrantAllCharactersCheatCommand();
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		void GrantAllWeapons()
		{
			var command = new GrantAllWeaponsCheatCommand();
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		void GrantQuest(string questId)
		{
			var command = new GrantQuestCheatCommand(questId);
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		void CompleteQuest(string questId)
		{
			var command = new CompleteQuestCheatCommand(questId);
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}
		
		void SetBattlesCount(int battlesCount)
		{
			var command = new SetBattlesCountCommand {BattlesCount = battlesCount};
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		void LeaguesApplyMarks(int marksToApply)
		{
			var command = new LeaguesApplyMarksCheatCommand {MarksCount = marksToApply};
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		void CompleteMetaTutorial()
		{
			_metaTutorialController.CompleteTutorial();
		}

		/// <summary>
		/// Acts through the locked-content manager alone; no player command is sent.
		/// </summary>
		void Unlock(LockableContent content)
		{
			_lockedContentManager.Unlock(content);
		}

		/// <summary>
		/// Builds the container locally and shows it, sending no player command.
		/// </summary>
		void ShowManyRewards()
		{
			// The dialog loads its resources from "lobbyResourcesContext" before any rewards are
			// set.
			GuiControllerRewardScreen dialog = _guiManager.CreateDialog<GuiControllerRewardScreen>(GuiMap.RewardsScreens.Rewards);
			dialog.LoadResources("lobbyResourcesContext");

			const int amount = 1000;

			// One group holding 15 entries: soft and hard currency, faction exp and drop-team slot
			// unlocks, each currency or exp of 1000.
			var container = new RewardsContainer("test_container", new[]
			{
				new RewardsGroup(1, new[]
				{
					Entry(new RewardThingCurrency(Talvitec.Jas.Meta.Model.Currencies.Soft, amount)),
					Entry(new RewardThingFactionExp(Faction.Bastion, amount)),
					Entry(new RewardThingDropTeamSlotUnlock(Faction.Empyreal, 1)),
					Entry(new RewardThingCurrency(Talvitec.Jas.Meta.Model.Currencies.Soft, amount)),
					Entry(new RewardThingCurrency(Talvitec.Jas.Meta.Model.Currencies.Soft, amount)),
					Entry(new RewardThingDropTeamSlotUnlock(Faction.Bastion, 1)),
					Entry(new RewardThingCurrency(Talvitec.Jas.Meta.Model.Currencies.Hard, amount)),
					Entry(new RewardThingFactionExp(Faction.Hermit, amount)),
					Entry(new RewardThingCurrency(Talvitec.Jas.Meta.Model.Currencies.Soft, amount)),
					Entry(new RewardThingFactionExp(Faction.Empyreal, amount)),
					Entry(new RewardThingCurrency(Talvitec.Jas.Meta.Model.Currencies.Soft, amount)),
					Entry(new RewardThingFactionExp(Faction.Hermit, amount)),
					Entry(new RewardThingDropTeamSlotUnlock(Faction.Hermit, 1)),
					Entry(new RewardThingCurrency(Talvitec.Jas.Meta.Model.Currencies.Soft, amount)),
					Entry(new RewardThingCurrency(Talvitec.Jas.Meta.Model.Currencies.Soft, amount))
				}),
			});

			dialog.InitRewards(container);
			// Claiming the rewards only closes the dialog.
			dialog.OnClaim.AddSubscription((_, _) => dialog.Close());

			// Local helper that wraps each reward thing in a group entry with both counts set to
			// 1.
			RewardsGroup.Entry Entry(IRewardThing thing) => new(1, 1, thing);
		}
		
		void ShowFactionLevelUp(FactionType factionType = FactionType.Bastion, int level = -1)
		{
			GuiControllerRewardScreen dialog = _guiManager.CreateDialog<GuiControllerRewardScreen>(GuiMap.RewardsScreens.LevelUp);
			AccountProgression progression = _playerManagerHighLevel.PlayerState.AccountProgression;

			Faction faction = FactionUtils.ToFaction(factionType);
			
			// Any negative level, including the default -1, falls back to the faction's current
			// level, e.g. a faction at level 7 shows the level 7 screen.
			if (level < 0)
			{
				level = progression[faction].Level;
			}

			dialog.LoadResources("lobbyResourcesContext");
			// Maybe.Some(faction) selects the faction variant of the screen; ShowAccountLevelUp
			// passes None.
			dialog.InitLevelUp(progression, Maybe.Some(faction), level);
			dialog.OnClaim.AddSubscription((_, _) => dialog.Close());
		}

		void ShowAccountLevelUp(int level = -1)
		{
			GuiControllerRewardScreen dialog = _guiManager.CreateDialog<GuiControllerRewardScreen>(GuiMap.RewardsScreens.LevelUp);
			AccountProgression progression = _playerManagerHighLevel.PlayerState.AccountProgression;

			// A negative level falls back to the account level, not to a faction level.
			if (level < 0)
			{
				level = progression.Level;
			}

			dialog.LoadResources("lobbyResourcesContext");
			dialog.InitLevelUp(progression, Maybe<Faction>.None, level);
			dialog.OnClaim.AddSubscription((_, _) => dialog.Close());
		}

		static void MakeInAppPurchase(string productId)
		{
			// Goes straight to Unity IAP's CodelessIAPStoreListener, bypassing the player manager
			// that BuyProduct uses.
			CodelessIAPStoreListener.Instance.InitiatePurchase(productId);
		}

		void BuyProduct(string sku)
		{
			var command = new InAppPurchaseCommand {SkuId = sku};
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}

		void BuySubscription(SubscriptionTier subscription = SubscriptionTier.Tier2)
		{
			// First throws InvalidOperationException when the shop has no entry of that tier. The
			// default tier is the highest, Tier2.
			var shopEntry = _playerManagerHighLevel.PlayerState.Config.Value.SubscriptionsShop.Entries.First(entry => entry.Subscription.Tier == subscription);
			// Hands the shop entry's sku to BuyProduct, so the purchase goes through the same
			// InAppPurchaseCommand path.
			BuyProduct(shopEntry.Sku);
		}

		void FinishSubscription()
		{
			var command = new FinishSubscriptionCheatCommand();
			_playerManagerHighLevel.ExecuteCommand(command, false);
		}
	}
	
	/// <summary>
	/// Console context for commands prefixed "Offers." that shift the time OffersController uses.
	/// </summary>
	public sealed class OffersDeveloperConsoleContext : DeveloperConsoleContextBase, IDisposable
	{
		[Inject] readonly IPlayerManagerHighLevel _playerManagerHighLevel;
		[Inject] readonly IGuiManager _guiManager;
		
		readonly IManagerDevelopersConsole _developersConsole;
		
		const string Prefix = "Offers.";

		/// <summary>
		/// PlayerPrefs key holding the offset in hours as a float.
		/// </summary>
		const string TimeOffsetPrefsKey = "DebugTimeOffset";
		
		public OffersDeveloperConsoleContext(IManagerDevelopersConsole developersConsole)
		{
			_developersConsole = developersConsole;
			_developersConsole.ActivateContext(this);
			
			// A missing key reads as 0 hours, which gives a zero offset; a saved 24 becomes one
			// day.
			OffersController.Offset = TimeSpan.FromHours(PlayerPrefs.GetFloat(TimeOffsetPrefsKey, 0));
		}

		public void Dispose()
		{
			_developersConsole.DeactivateContext(this);
		}

		public override void Activate()
		{
			this.RegistryCommand<float>($"{Prefix}SetTimeOffset", "Change time on client for offers. Param = offset in hours. Saves offset through sessions!", SetTimeOffset);
			RegistryCommand($"{Prefix}GetTimeOffset", "Print current offers time offset", GetTimeOffset);
			RegistryCommand($"{Prefix}ClearTimeOffset", "Clear current offers time offset", ClearTimeOffset);

			// Reads the offset from PlayerPrefs again, so it again matches the saved value.
			OffersController.Offset = TimeSpan.FromHours(PlayerPrefs.GetFloat(TimeOffsetPrefsKey, 0));
		}

		void SetTimeOffset(float hours)
		{
			// Saved before it is applied, so the constructor restores it in a later session; 1.5
			// hours becomes 1:30:00.
			PlayerPrefs.SetFloat(TimeOffsetPrefsKey, hours);
			OffersController.Offset = TimeSpan.FromHours(hours);
		}
		
		void GetTimeOffset()
		{
			Debug.Log($"Current offers time offset: {OffersController.Offset}");
		}

		void ClearTimeOffset()
		{
			PlayerPrefs.DeleteKey(TimeOffsetPrefsKey);
			
			// Deleting the key and zeroing the offset together keep the next session at zero too.
			OffersController.Offset = TimeSpan.Zero;
		}
	}
}

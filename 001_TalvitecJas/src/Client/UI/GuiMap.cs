/*
 * Central table of view descriptions, each built from one resource path string through
 * ViewDescription.Create. Nested static classes group related entries: leagues, widgets, game
 * messages, loading screens and reward pop-ups. A field name is only the handle that code refers
 * to; the string passed to Create identifies the view, and the two do not always match. Every
 * entry is created once during type initialization and shared by all callers. LoadingScreens keeps
 * most of its entries private and hands them out through a scene-name lookup that falls back to
 * the Bastion screen.
 */
using Talvitec.Jas.Client.Core.GUI.System;

namespace Talvitec.Jas.Client.UI
{
    /// <summary>
    /// The class is static with no explicit static constructor, so its field initializers run at
    /// most once, at some point before the first field is read. If Create threw for any path, the
    /// class would fail to initialize and none of its fields could be used.
    /// </summary>
    public static class GuiMap
    {
        /// <summary>
        /// The _Mobile suffix is part of the path string itself. Nothing in this class picks a
        /// device variant, so every caller receives exactly this path.
        /// </summary>
        public static readonly ViewDescription MainScreen =
            ViewDescription.Create("UI/MainScreen/GuiMainScreen_Mobile");

        public static readonly ViewDescription PopUpDialog =
            ViewDescription.Create("UI/MainScreen/GuiPopUpDialog");

        /// <summary>
        /// The asset path reads GuiSelectFractionScreen, not the field name. Only the string
        /// reaches Create, so the text must stay as written unless the asset itself moves.
        /// </summary>
        public static readonly ViewDescription ScreenSelectFaction =
            ViewDescription.Create("UI/Lobby/GuiSelectFractionScreen");

        /// <summary>
        /// This class never chooses between the normal and tutorial end-match screens; the caller
        /// picks the field.
        /// </summary>
        public static readonly ViewDescription EndMatchTitleScreen =
            ViewDescription.Create("UI/Battle/GuiEndMatchScreen");

        public static readonly ViewDescription TutorialEndMatchTitleScreen =
            ViewDescription.Create("UI/Battle/GuiEndMatchTutorialScreen");

        public static readonly ViewDescription MatchResultsScreen =
            ViewDescription.Create("UI/Battle/GuiMatchResultsScreen_Mobile");

        /// <summary>
        /// The field is named for beacons, but the path points at GuiCapturePointTopPanelScreen.
        /// Renaming the field would not change which view is described.
        /// </summary>
        public static readonly ViewDescription BeaconsTopPanelScreen =
            ViewDescription.Create("UI/Battle/Hud/GuiCapturePointTopPanelScreen");

        public static readonly ViewDescription TdmTopPanelScreen =
            ViewDescription.Create("UI/Battle/Hud/GuiTdmTopPanelScreen");

        public static readonly ViewDescription HpBarsPanelScreen =
            ViewDescription.Create("UI/Battle/Hud/GuiHpBarsPanel");

        /// <summary>
        /// The folder segment WaitinPlayersScreen is used exactly as written and must match the
        /// asset location.
        /// </summary>
        public static readonly ViewDescription WaitScreen =
            ViewDescription.Create("UI/Lobby/WaitinPlayersScreen/GuiWaitingPlayersScreen");

        public static readonly ViewDescription WeaponGroupHudPanel =
            ViewDescription.Create("UI/Battle/WeaponGroup/GuiWeaponGroupPanel");

        public static readonly ViewDescription MobileInputScreen =
            ViewDescription.Create("UI/Battle/Hud/GuiMobileInputScreen");

        public static readonly ViewDescription CommonBattleHud =
            ViewDescription.Create("UI/Battle/CommonHud/GuiHudScreen");

        public static readonly ViewDescription MiniMapScreen =
            ViewDescription.Create("UI/Battle/Minimap/GuiMinimapScreen");

        public static readonly ViewDescription MiniMapFullScreen =
            ViewDescription.Create("UI/Battle/Minimap/GuiMinimapFullScreen");

        public static readonly ViewDescription ChangeNickname =
            ViewDescription.Create("UI/ChangeNickname/GuiChangeNicknameDialog");
        
        public static readonly ViewDescription VersionScreen =
            ViewDescription.Create("UI/System/GuiVersionScreen");
        
        public static readonly ViewDescription GameMessagesScreen = 
            ViewDescription.Create("UI/Notification/GuiGameMessagesScreen");

        public static readonly ViewDescription SpawnScreen =
            ViewDescription.Create("UI/Battle/SpawnScreen/GuiSpawnScreen_Mobile");

        public static readonly ViewDescription GameMenuScreen =
            ViewDescription.Create("UI/Battle/GameMenu/GuiGameMenuScreen");

        public static readonly ViewDescription DisconnectDialog =
            ViewDescription.Create("UI/DisconnectDialog/GuiBattleDisconnectDialog");

        /// <summary>
        /// The folder segment GDRPDialog differs from the field name and is passed to Create
        /// unchanged.
        /// </summary>
        public static readonly ViewDescription GdprDialog =
            ViewDescription.Create("UI/GDRPDialog/GuiGdprDialog");

        public static readonly ViewDescription InfluencersScreen =
            ViewDescription.Create("UI/InfluencersDialog/GuiInfluencersDialog");

        public static readonly ViewDescription MetaDisconnectDialog =
            ViewDescription.Create("UI/DisconnectDialog/GuiMetaDisconnectDialog");

        public static readonly ViewDescription TornBackgroundDialog =
            ViewDescription.Create("UI/Loading/TornBackgroundDialog");

        public static readonly ViewDescription SettingsScreen =
            ViewDescription.Create("UI/SettingsScreen/GuiScreenSettingsMobile");

        public static readonly ViewDescription SettingsConfirmScreen =
            ViewDescription.Create("UI/SettingsScreen/GuiConfirmationDialog");

        /// <summary>
        /// This entry and the three Hangar*Screen entries below share UI/Hangar and the _Mobile
        /// suffix. The smaller title pieces from UI/Hangar/Titles live in Widgets.Hangar.
        /// </summary>
        public static readonly ViewDescription HangarScreen =
            ViewDescription.Create("UI/Hangar/GuiHangarScreen_Mobile");

        public static readonly ViewDescription LobbyMenuScreen =
            ViewDescription.Create("UI/LobbyMenuControl/LobbyMenuControl_Mobile");

        public static readonly ViewDescription HangarChangeCharacterScreen =
            ViewDescription.Create("UI/Hangar/HangarChangeCharacterScreen_Mobile");

        public static readonly ViewDescription HangarOverviewSelectedCharacterScreen =
            ViewDescription.Create("UI/Hangar/HangarOverviewSelectedCharacterScreen_Mobile");

        public static readonly ViewDescription HangarChangeWeaponScreen =
            ViewDescription.Create("UI/Hangar/HangarChangeWeaponScreen_Mobile");

        public static readonly ViewDescription SquadInviteDialog =
            ViewDescription.Create("UI/Squads/GuiSquadInviteDialog_Mobile");

        public static readonly ViewDescription AddSquadPlayerDialog =
            ViewDescription.Create("UI/Squads/GuiAddSquadPlayerDialog_Mobile");

        /// <summary>
        /// Debug dialogs are declared unconditionally, like every other entry, so they exist in
        /// every build of this class.
        /// </summary>
        public static readonly ViewDescription DebugSquadDialog =
            ViewDescription.Create("UI/Squads/GuiDebugSquadDialog");

        public static readonly ViewDescription BossHealthHudPanel =
            ViewDescription.Create("UI/Battle/Hud/BossHealthHudPanel_Mobile");

        public static readonly ViewDescription ContestZoneHudPanel =
            ViewDescription.Create("UI/Battle/Hud/ContestZoneHudPanel");

        public static readonly ViewDescription BenchmarkDebugDialog =
            ViewDescription.Create("UI/Battle/Debug/GuiBenchmarkDebugDialog");

        public static readonly ViewDescription TutorialHudGuides =
            ViewDescription.Create("UI/Battle/Hud/GuiTutorialHudGuidelines_Mobile");

        public static readonly ViewDescription ThrobberDialog =
            ViewDescription.Create("UI/DisconnectDialog/GuiThrobberDialog");

        public static readonly ViewDescription QuestsScreen =
            ViewDescription.Create("UI/Quests/GuiQuestsScreen");

        public static readonly ViewDescription AccountProgressionScreenMobile =
            ViewDescription.Create("UI/Progression/GuiProgressionScreenMobile");

        public static readonly ViewDescription LobbyPlayerPanel =
            ViewDescription.Create("UI/LobbyPlayerPanel/LobbyPlayerPanelMobile");

        public static readonly ViewDescription QuestRerollConfirmationPopUp =
            ViewDescription.Create("UI/Quests/GuiQuestRerollConfirmationPopUp");

        public static readonly ViewDescription UpgradeScreen =
            ViewDescription.Create("UI/UpgradeScreen/UpgradeCharacterScreen_Mobile");

        public static readonly ViewDescription ArmoryHub =
            ViewDescription.Create("UI/Armory/GuiArmoryHubScreen");

        public static readonly ViewDescription Currencies =
            ViewDescription.Create("UI/Currencies/GuiCurrenciesWidget");

        public static readonly ViewDescription ArmoryShop =
            ViewDescription.Create("UI/Armory/GuiArmoryShopScreen");

        public static readonly ViewDescription ItemPurchaseConfirmationPopUp =
            ViewDescription.Create("UI/Armory/GuiPurchaseConfirmationPopUp");

        public static readonly ViewDescription ShopsHub =
            ViewDescription.Create("UI/ShopsHub/ShopsHubScreen_Mobile");

        /// <summary>
        /// This is the one top-level entry whose path ends in _PC; its neighbours use _Mobile or no
        /// suffix. The string is used as it stands.
        /// </summary>
        public static readonly ViewDescription UpgradeTokensShop =
            ViewDescription.Create("UI/UpgradeTokensShopScreen/UpgradeShopScreen_PC");

        public static readonly ViewDescription CurrencyShop =
            ViewDescription.Create("UI/CurrencyShopScreen/CurrencyShopScreen_Mobile");
        
        public static readonly ViewDescription TutorialTasksScreen =
            ViewDescription.Create("UI/CoreTutorial/GuiTutorialTasksScreen_Mobile");

        public static readonly ViewDescription DropTeamSelectionDialog =
            ViewDescription.Create("UI/MainScreen/GuiDropTeamSelectionDialog_Mobile");
        
        public static readonly ViewDescription ConnectGooglePlayPopUp =
            ViewDescription.Create("UI/MainScreen/GuiConnectGooglePlayDialog");

        public static readonly ViewDescription BuyAuxiliaryItemDialog =
            ViewDescription.Create("UI/GuiBuyAuxiliaryItemDialog");

        /// <summary>
        /// The path leads to GuiGetCurrencyDialog in the UnlockSlotDialog folder, not to a file
        /// named after the field.
        /// </summary>
        public static readonly ViewDescription BuySlotNavigationDialog =
            ViewDescription.Create("UI/UnlockSlotDialog/GuiGetCurrencyDialog");

        /// <summary>
        /// This entry and the one below share the NonAllSlotAssignedDialog folder, even though the
        /// second is about an unfinished tutorial.
        /// </summary>
        public static readonly ViewDescription NotAllSlotAssignedDialog =
            ViewDescription.Create("UI/NonAllSlotAssignedDialog/GuiNonAllSlotAssignedDialog");

        public static readonly ViewDescription TutorialIsNotFinishedDialog =
            ViewDescription.Create("UI/NonAllSlotAssignedDialog/GuiTutorIsNotFinished");
        
        public static readonly ViewDescription NotAvailableCharactersDialog =
            ViewDescription.Create("UI/Hangar/OtherDialogs/GuiNotAvailableCharactersDialog");
          
        public static readonly ViewDescription BlockPopUp =
            ViewDescription.Create("UI/PopUps/GuiBlockPopUpDialog");

        public static readonly ViewDescription BattleCommonControlPanelScreen =
            ViewDescription.Create("UI/Battle/CommonHud/GuiCommonControlScreen");

        public static readonly ViewDescription LeaveBattleNormalDialog =
            ViewDescription.Create("UI/Battle/LeaveDialog/GuiLeaveNormalDialog");
        
        public static readonly ViewDescription LeaveBattleWarningDialog =
            ViewDescription.Create("UI/Battle/LeaveDialog/GuiLeaveWarningDialog");
        
        public static readonly ViewDescription SelectionElementScreen =
            ViewDescription.Create("UI/SelectionElementScreen/GuiElementSelectionScreen");

        public static readonly ViewDescription WeeklyCalendarScreen =
            ViewDescription.Create("UI/WeeklyCalendar/GuiWeeklyCalendarScreen");

        public static readonly ViewDescription LootBoxesShop =
            ViewDescription.Create("UI/LootBoxes/GuiLootBoxesShopScreen");

        public static readonly ViewDescription LootBoxInfoDialog =
            ViewDescription.Create("UI/LootBoxes/GuiLootBoxInfoDialog");
        
        public static readonly ViewDescription RateUsDialog =
            ViewDescription.Create("UI/RateUs/GuiRateUsDialog");
        
        public static readonly ViewDescription RateUsThanksDialog =
            ViewDescription.Create("UI/RateUs/GuiRateUsThanksDialog");

        public static readonly ViewDescription FeedbackDialog =
             ViewDescription.Create("UI/RateUs/GuiFeedbackDialog");
        
        /// <summary>
        /// This entry and the six after it all sit under UI/Subscriptions, so moving that folder
        /// means editing all seven strings.
        /// </summary>
        public static readonly ViewDescription SubscriptionsShopScreen =
            ViewDescription.Create("UI/Subscriptions/GuiSubscriptionsShopScreen");
        
        public static readonly ViewDescription OffersPopUp =
            ViewDescription.Create("UI/Subscriptions/GuiOffersPopUp");

        public static readonly ViewDescription SubscriptionWidget =
            ViewDescription.Create("UI/Subscriptions/GuiSubscriptionsWidget");
        
        public static readonly ViewDescription BuyRentedItemConfirmationPopUp =
            ViewDescription.Create("UI/Subscriptions/GuiBuyRentedItemConfirmationPopUp");
        
        public static readonly ViewDescription DestroyItemConfirmationPopUp =
            ViewDescription.Create("UI/Subscriptions/GuiDestroyItemConfirmationPopUp");

        public static readonly ViewDescription HangarRebuildScreen =
            ViewDescription.Create("UI/Subscriptions/GuiHangarRebuildScreen");

        public static readonly ViewDescription SubscriptionExpiredPopUp =
            ViewDescription.Create("UI/Subscriptions/GuiSubscriptionExpiredPopUp");
        
        /// <summary>
        /// Paths here are built by CreatePathFor from Root. For example,
        /// CreatePathFor("GuiPrebattleLeaguesScreen") yields a description for
        /// "UI/Leagues/GuiPrebattleLeaguesScreen".
        /// </summary>
        public static class Leagues
        {
            /// <summary>
            /// Root is a compile-time constant, so it already holds its value when the static
            /// initializers below call CreatePathFor. A static readonly field would only be safe
            /// here if it stayed declared above those initializers.
            /// </summary>
            private const string Root = "UI/Leagues";
            
            /// <summary>
            /// widgetName is not checked. A null value concatenates as an empty string, giving
            /// "UI/Leagues/".
            /// </summary>
            private static ViewDescription CreatePathFor(string widgetName)
            {
                return ViewDescription.Create(Root + "/" + widgetName);
            }

            public static readonly ViewDescription WaitMatchMakingScreen =
                CreatePathFor("GuiPrebattleLeaguesScreen");
            
            
            public static readonly ViewDescription DivisionChangedScreen =
                CreatePathFor("GuiPostbattleLeaguesScreen");
        }

        /// <summary>
        /// Nested classes are separate types with their own static initialization. Reading a
        /// top-level GuiMap field does not by itself initialize Widgets or its children, and the
        /// reverse also holds.
        /// </summary>
        public static class Widgets
        {
           
            /// <summary>
            /// The only entry in this class taken from UI/Battle; the others come from UI/Hangar
            /// and UI/Progression.
            /// </summary>
            public static readonly ViewDescription WidgetAttack =
                ViewDescription.Create("UI/Battle/SelfHitVisualizer/ViewDirectionHitUI");
            
            /// <summary>
            /// The three slot-type widgets differ only in the path tail: SlotTypeLight,
            /// SlotTypeHeavy and SlotTypeMedium.
            /// </summary>
            public static readonly ViewDescription HangarCharacterSlotLight =
                ViewDescription.Create("UI/Hangar/SlotTypeLight");
            
            public static readonly ViewDescription HangarCharacterSlotHeavy =
                ViewDescription.Create("UI/Hangar/SlotTypeHeavy");

            public static readonly ViewDescription HangarCharacterSlotMedium =
                ViewDescription.Create("UI/Hangar/SlotTypeMedium");

            /// <summary>
            /// Reached as GuiMap.Widgets.Hangar.&lt;field&gt;; all four paths share
            /// UI/Hangar/Titles.
            /// </summary>
            public static class Hangar
            {
                public static readonly ViewDescription AvailableEmptySlot =
                    ViewDescription.Create("UI/Hangar/Titles/AvailableEmptySlot");
                
                public static readonly ViewDescription HangarCharacterTitleWidget =
                    ViewDescription.Create("UI/Hangar/Titles/HangarCharacterTitleWidget");

                public static readonly ViewDescription LockWithCurrencyConditionSlot =
                    ViewDescription.Create("UI/Hangar/Titles/LockWithCurrencyCondition");
                
                public static readonly ViewDescription LockWithTextConditionSlot =
                    ViewDescription.Create("UI/Hangar/Titles/LockWithTextCondition");
            }

            /// <summary>
            /// The account tab path has an underscore before Account, while the faction tabs append
            /// the faction name directly, for example AccountFactionProgressionWidgetBastion.
            /// </summary>
            public static class AccountProgressions
            {
                public static readonly ViewDescription AccountTab =
                    ViewDescription.Create("UI/Progression/AccountFactionProgressionWidget_Account");
                
                public static readonly ViewDescription BastionTab =
                    ViewDescription.Create("UI/Progression/AccountFactionProgressionWidgetBastion");

                public static readonly ViewDescription HermitTab =
                    ViewDescription.Create("UI/Progression/AccountFactionProgressionWidgetHermit");
                
                public static readonly ViewDescription EmpyrealTab =
                    ViewDescription.Create("UI/Progression/AccountFactionProgressionWidgetEmpyreal");
                
                public static readonly ViewDescription DetailRewardList =
                    ViewDescription.Create("UI/Progression/Detail/DetailRewardsList");

                /// <summary>
                /// readonly fixes only the dictionary reference; any caller can still add, remove
                /// or replace entries. It holds exactly three keys: Bastion, Hermit and Empyreal.
                /// Using the indexer with any other Faction value throws KeyNotFoundException,
                /// whereas TryGetValue returns false.
                /// </summary>
                public static readonly System.Collections.Generic.Dictionary<Jas.Meta.Model.Faction, ViewDescription>
                    FactionShortWidgets = new System.Collections.Generic.Dictionary<Jas.Meta.Model.Faction, ViewDescription>()
                    {
                        {Jas.Meta.Model.Faction.Bastion, ViewDescription.Create("UI/Progression/AccountProgressionWidgetBastion")},
                        {Jas.Meta.Model.Faction.Hermit, ViewDescription.Create("UI/Progression/AccountProgressionWidgetHermit")},
                        {Jas.Meta.Model.Faction.Empyreal, ViewDescription.Create("UI/Progression/AccountProgressionWidgetEmpyreal")}
                    };
            }
        }

        /// <summary>
        /// Field names do not map one-to-one to file names. MessageType1 loads
        /// ImportantMessageType1, EnemyMessageType2 loads ImportantMessageEnemyType2, and
        /// UnionMessageType2 loads ImportantMessageUnionType2.
        /// </summary>
        public static class GameMessages
        {
            public static readonly ViewDescription MessageType1 =
                ViewDescription.Create("UI/Notification/ImportantMessageType1");
            
            public static readonly ViewDescription UnionMessageType1=
                ViewDescription.Create("UI/Notification/UnionMessageType1");
            
            public static readonly ViewDescription EnemyMessageType1 =
                ViewDescription.Create("UI/Notification/EnemyMessageType1");
            
            public static readonly ViewDescription EnemyMessageType2=
                ViewDescription.Create("UI/Notification/ImportantMessageEnemyType2");
            
            public static readonly ViewDescription UnionMessageType2 =
                ViewDescription.Create("UI/Notification/ImportantMessageUnionType2");

            public static readonly ViewDescription KillingMessage = 
                ViewDescription.Create("UI/Notification/KillEnemyMessage");
            
            public static readonly ViewDescription ImportantMessageNoFormatting = 
                ViewDescription.Create("UI/Notification/ImportantMessageNoFormatting");
                       
            public static readonly ViewDescription SuperImportantMessageType1 =
                ViewDescription.Create("UI/Notification/SuperImportantMessageType1");
        }

        /// <summary>
        /// Only InitializationLoadingScreen is public. The other four descriptions are private and
        /// reachable only through GetForScene.
        /// </summary>
        public static class LoadingScreens
        {
            /// <summary>
            /// GetForScene never returns this screen, whatever scene name it receives.
            /// </summary>
            public static readonly ViewDescription InitializationLoadingScreen =
                ViewDescription.Create("UI/Loading/InitializationLoadingScreen");
            
            private static readonly ViewDescription TutorialLoadingScreen =
                ViewDescription.Create("UI/Loading/TutorialLoadingScreen");
            
            private static readonly ViewDescription BastionLoadingScreen =
                ViewDescription.Create("UI/Loading/BastionTerminalLoadingScreen");

            private static readonly ViewDescription SuburbLoadingScreen =
                ViewDescription.Create("UI/Loading/SuburbLoadingScreen");

            private static readonly ViewDescription BastionTerminal_TDMLoadingScreen =
                ViewDescription.Create("UI/Loading/BastionTerminal_TDMLoadingScreen");
            

            /// <summary>
            /// Matching is whole-string, ordinal and case-sensitive. "Suburb" returns
            /// SuburbLoadingScreen, but "suburb" or "Suburb " fall to the default and get
            /// BastionLoadingScreen, as does null. A new scene with no case added here silently
            /// gets the Bastion screen.
            /// </summary>
            public static ViewDescription GetForScene(string sceneName)
            {
                switch (sceneName)
                {
                    // This case returns the same object as the default branch, so removing it
                    // would not change any result.
                    case "BastionTerminal":
                        return BastionLoadingScreen;
                    // "BastionTerminal_TDM" does not match the "BastionTerminal" case, because the
                    // whole string is compared, so it needs its own case.
                    case "BastionTerminal_TDM":
                        return BastionTerminal_TDMLoadingScreen;
                    case "BastionTutorial":
                        return TutorialLoadingScreen;
                    case "Suburb":
                        return SuburbLoadingScreen;
                    default:
                        return BastionLoadingScreen;
                }
            }
        }
        
        /// <summary>
        /// Both reward pop-ups come from UI/MainScreen/RewardsPopUp.
        /// </summary>
        public static class RewardsScreens
        {
            public static readonly ViewDescription LevelUp =
                ViewDescription.Create("UI/MainScreen/RewardsPopUp/GuiPopUp_NewLevelRewards");
            
            public static readonly ViewDescription Rewards =
                ViewDescription.Create("UI/MainScreen/RewardsPopUp/GuiPopUp_Rewards");

        }
    }
}

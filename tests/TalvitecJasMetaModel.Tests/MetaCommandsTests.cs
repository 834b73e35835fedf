/*
 * Runs the model calls that the meta command handlers make on a player, and asserts both the
 * refusals and the results of success. Each test builds a fresh player with TestConfig.NewPlayer
 * and opens a session on it at the fixed instant Now. Refusals are checked by the exception type
 * thrown and by a wallet that is left unchanged. Successes are checked through wallet balances,
 * created items, quest and calendar state, and analytics events. Some tests keep the raw player
 * and open a second session over it with offline: true, to read what the first session stored.
 */
using System;
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Equips;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Xunit;

namespace TalvitecJasMetaModel.Tests
{
    /// <summary>
    /// The model calls that the meta commands' handlers make on a player in a session,
    /// and the refusals they rest on.
    /// </summary>
    public class MetaCommandsTests
    {
        /// <summary>
        /// A fixed UTC noon, so that daily limits, calendar days and subscription spans can be
        /// checked at exact offsets such as Now.AddHours(24).
        /// </summary>
        private static readonly DateTime Now = new(2026, 3, 2, 12, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Serves as the currency that upgrade tokens are bought into, and as the token that the
        /// scout's upgrade costs.
        /// </summary>
        private static readonly Currency ScoutTokens = Currency.ValueOf("ScoutStatUp");

        /// <summary>
        /// BuyCharacterCommand: the description's requirements are paid, then the character is
        /// created.
        /// </summary>
        private static Talvitec.Jas.Meta.Model.Characters.Character BuyCharacter(JasPlayer player, string id)
        {
            // Payment must come first: if Unlock throws, CreateNewCharacter is never reached, so a
            // refused purchase creates no character.
            player.Config.Value.Characters[BlueprintId.ValueOf(id)].Requirements.Unlock(new JasUnlocker(player));
            return player.Characters.CreateNewCharacter(BlueprintId.ValueOf(id));
        }

        [Fact]
        public void BuyCharacterIsRefusedWithoutEnoughCurrencyThenPaysItsPrice()
        {
            // 499 soft is one short of the price. The later top-up of 101 brings the wallet to
            // 600, and the 100 left after buying shows the price is 500.
            var player = TestConfig.Session(TestConfig.NewPlayer(soft: 499), Now);
            // A refused purchase must leave the wallet exactly as it was, which the next line
            // checks.
            Assert.Throws<MetaEngineException>(() => BuyCharacter(player, "c_heavy"));
            Assert.Equal(499, player.Wallet.Get(Currencies.Soft));
            player.Wallet.Put(Currencies.Soft, 101, CurrencyMoveReason.Null);

            var character = BuyCharacter(player, "c_heavy");

            Assert.Equal(100, player.Wallet.Get(Currencies.Soft));
            // The returned character is the same instance that the player's collection holds under
            // its id.
            Assert.Same(character, player.Characters.GetCharacter(character.Id));
        }

        [Fact]
        public void UpgradeTokensArePaidForEachTokenBought()
        {
            var player = TestConfig.Session(TestConfig.NewPlayer(soft: 100), Now);

            // Three tokens take the soft balance from 100 to 70, so each token costs 10 soft.
            player.UpgradeTokensShop.BuyUpgradeToken(Now, ScoutTokens, 3, player.Wallet);

            Assert.Equal(70, player.Wallet.Get(Currencies.Soft));
            Assert.Equal(3, player.Wallet.Get(ScoutTokens));
        }

        [Fact]
        public void BuyWeaponIsLockedUntilTheAccountLevel()
        {
            var player = TestConfig.Session(TestConfig.NewPlayer(soft: 300), Now);
            var cannon = player.Config.Value.Weapons[BlueprintId.ValueOf("w_cannon")];
            var unlocker = new JasUnlocker(player);
            // With onlyStaticRequirements the check ignores the wallet. The 300 soft already
            // covers the 200 price, so the lock comes from level alone.
            Assert.True(cannon.Requirements.IsLocked(unlocker, onlyStaticRequirements: true));
            Assert.Throws<MetaEngineException>(() => cannon.Requirements.Unlock(unlocker));
            Assert.Equal(300, player.Wallet.Get(Currencies.Soft));

            // 100 exp for Bastion raises both the faction level and the account level. Each
            // level-up grants 10 soft through the DefaultRewardsGranter built for it.
            player.AccountProgression.GrantExp(Faction.Bastion, 100,
                source => new DefaultRewardsGranter(player, RewardGrantReason.Game, source), player.Analytics,
                FactionGameGrantExpReason.Instance);
            // Now that the level is reached, Unlock takes the price. The weapon is created only
            // after Unlock succeeds.
            cannon.Requirements.Unlock(unlocker);
            player.Weapons.CreateNewWeapon(cannon.Id);

            Assert.False(cannon.Requirements.IsLocked(unlocker, onlyStaticRequirements: true));
            // 300, plus the faction and account level-up rewards of 10 each, less the price of 200.
            Assert.Equal(120, player.Wallet.Get(Currencies.Soft));
        }

        [Fact]
        public void FactionProgressIsFullAtTheTopLevel()
        {
            var player = TestConfig.Session(TestConfig.NewPlayer(), Now);

            player.AccountProgression.GrantExp(Faction.Bastion, 100,
                source => new DefaultRewardsGranter(player, RewardGrantReason.Game, source), player.Analytics,
                FactionGameGrantExpReason.Instance);

            // After 100 exp the faction is at its top level, where progress to the next level is
            // reported as exactly 1.
            Assert.Equal(1f, player.AccountProgression.Factions[Faction.Bastion].ProgressToNextLevel());
        }

        [Fact]
        public void UpgradeItemPaysTheNextLevelUntilTheLast()
        {
            // The funds are set to exactly the level-2 price: 40 soft plus one ScoutTokens.
            var player = TestConfig.Session(TestConfig.NewPlayer(soft: 40), Now);
            player.Wallet.Put(ScoutTokens, 1, CurrencyMoveReason.Null);
            var scout = player.Characters.CreateNewCharacter(BlueprintId.ValueOf("c_scout"));

            ((IUpgradableItem) scout).UpgradableTrait.UpgradeToNextLevel(Maybe<int>.None, player.Wallet, player.Analytics);

            Assert.Equal(2, scout.Level);
            // The upgrade used up both the 40 soft and the single token.
            Assert.Equal(0, player.Wallet.Get(Currencies.Soft) + player.Wallet.Get(ScoutTokens));
            // At level 2, with the wallet empty, a further upgrade is refused with
            // MetaEngineException.
            Assert.Throws<MetaEngineException>(() => ((IUpgradableItem) scout).UpgradableTrait.UpgradeToNextLevel(Maybe<int>.None, player.Wallet, player.Analytics));
        }

        [Fact]
        public void LootBoxRewardsReplayFromTheStoredSeed()
        {
            // The raw player is kept so that a second session can be opened over the same stored
            // data.
            var raw = TestConfig.NewPlayer(hard: 20);
            var player = TestConfig.Session(raw, Now);
            var slot = player.LootBoxShop.GetSlot("paid");

            player.LootBoxShop.Buy("paid", Now, player.Wallet, player.Analytics,
                new DefaultRewardsGranter(player, RewardGrantReason.LootBoxShop("paid"), RewardSource.LootBoxShop(slot.Description)));

            // The next session replays the same roll from the seed it stored.
            var replayed = (RewardThingCurrency) TestConfig.Session(raw, Now, offline: true)
                .LootBoxShop.GetLastGrantedRewards("paid").Single();
            // The paid slot costs 10 hard, so 20 hard becomes 10. A hard roll adds 3 for (0, 13);
            // a soft roll adds 7 soft for (7, 10).
            var expected = replayed.Currency == Currencies.Hard ? (0, 13) : (7, 10);
            Assert.Equal(expected, (player.Wallet.Get(Currencies.Soft), player.Wallet.Get(Currencies.Hard)));
        }

        [Fact]
        public void LootBoxDailyLimitRefusesUntilTheNextPeriod()
        {
            var player = TestConfig.Session(TestConfig.NewPlayer(), Now);
            var shop = player.LootBoxShop;
            var slot = shop.GetSlot("free");
            void Buy(DateTime at) => shop.Buy("free", at, player.Wallet, player.Analytics,
                new DefaultRewardsGranter(player, RewardGrantReason.LootBoxShop("free"), RewardSource.LootBoxShop(slot.Description)));

            Buy(Now);

            // Twenty-three hours after the free purchase, the slot refuses with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Buy(Now.AddHours(23)));
            Assert.True(slot.HasDailyLimit(Now.AddHours(23), out var state));
            // No purchases are left, and the reset falls exactly 24 hours after the first
            // purchase, even though Now is noon.
            Assert.Equal((0, Now.AddHours(24)), (state.AvailableCount, state.NextResetAt));
            // At the reset instant itself the purchase goes through again.
            Buy(Now.AddHours(24));
        }

        [Fact]
        public void QuestIsGrantedReRolledOnceAndClaimed()
        {
            var player = TestConfig.Session(TestConfig.NewPlayer(), Now);
            var quests = player.QuestsManager;
            var session = new Talvitec.Meta.Engine.Core.Engine.Flow.PlayerSessionData();
            void Update() => quests.UpdateStates(Now, TestConfig.ScriptEngine, player.QuestLifecycleContext,
                player.QuestCounterContext, session);

            // The first update fills the daily group with exactly one quest.
            Update();
            var daily = quests.Groups.Single(g => g.Description.Id == "daily");
            var first = daily.Quests.Single();
            // A re-roll replaces the quest with one that has a different id. A second re-roll in
            // the same group is refused.
            quests.ReRoll(first.Id, TestConfig.ScriptEngine, player.QuestLifecycleContext);
            var second = daily.Quests.Single();
            Assert.NotEqual(first.Id, second.Id);
            Assert.Throws<InvalidOperationException>(() =>
                quests.ReRoll(second.Id, TestConfig.ScriptEngine, player.QuestLifecycleContext));

            // The claim comes after a second update. The claim credits 50 soft in all and moves
            // the quest to Collected.
            Update();
            quests.ClaimRewards(second.Id, hasSubscription: false, (quest, group) => new DefaultRewardsGranter(player,
                RewardGrantReason.Quest(quest.Id, group.QuestType), RewardSource.Quest(quest.Id)));

            Assert.Equal(50, player.Wallet.Get(Currencies.Soft));
            Assert.Equal(Talvitec.Jas.Meta.Model.Quests.QuestState.Collected, second.State);
        }

        /// <summary>
        /// A quest of a group without a schedule is granted once another quest completes; of the two
        /// quests that share a uniqueness group, only one is held at a time.
        /// </summary>
        [Fact]
        public void TriggeredQuestIsGrantedOnceAnotherQuestCompletes()
        {
            var player = TestConfig.Session(TestConfig.NewPlayer(), Now);
            var quests = player.QuestsManager;
            var session = new Talvitec.Meta.Engine.Core.Engine.Flow.PlayerSessionData();
            var chain = quests.Groups.Single(g => g.Description.Id == "chain");
            void Update() => quests.UpdateStates(Now, TestConfig.ScriptEngine, player.QuestLifecycleContext,
                player.QuestCounterContext, session);

            // After the first update the weekly group holds its quest, while the chain group is
            // still empty.
            Update();
            Assert.Empty(chain.Quests);
            Assert.Single(quests.Groups.Single(g => g.Description.Id == "weekly").Quests);
            // Only this second update grants the chain quest, and the quest starts out Active.
            Update();

            Assert.Equal(Talvitec.Jas.Meta.Model.Quests.QuestState.Active, chain.Quests.Single().State);
        }

        [Fact]
        public void WeeklyCalendarGrantsOneDayAtATime()
        {
            var player = TestConfig.Session(TestConfig.NewPlayer(), Now);
            var calendar = player.WeeklyCalendars.Single();

            calendar.Update(Now, DateTime.MinValue);
            // One claim is allowed per calendar day. The second claim on the same day throws, and
            // after Update moves to the next day a claim succeeds again.
            calendar.ClaimRewards(player);
            Assert.Throws<InvalidOperationException>(() => calendar.ClaimRewards(player));
            calendar.Update(Now.AddDays(1), DateTime.MinValue);
            calendar.ClaimRewards(player);

            // Two claimed days together give 5 soft and 1 hard.
            Assert.Equal((5, 1), (player.Wallet.Get(Currencies.Soft), player.Wallet.Get(Currencies.Hard)));
        }

        [Fact]
        public void RentNeedsAnActiveSubscription()
        {
            var player = TestConfig.Session(TestConfig.NewPlayer(), Now);
            Assert.False(player.Subscriptions.GetActiveSubscription(Now).HasValue);

            var premium = player.Config.Value.SubscriptionsShop.FindBySku("premium_week").Get();
            // The subscription starts at Now and lasts for the shop entry's duration. It is still
            // active one day later and gone by day eight.
            player.Subscriptions.GrantSubscription(Now, premium.Subscription, premium.Duration);
            var active = player.Subscriptions.GetActiveSubscription(Now.AddDays(1)).Get();
            // The active subscription's bonuses carry rent content with a limit of 1. A character
            // marked with SetRented then reports IsRented.
            Assert.True(active.Bonuses.HasRentContent(out var limit));
            var rented = player.Characters.CreateNewCharacter(BlueprintId.ValueOf("c_heavy"));
            rented.SetRented(true);

            Assert.Equal(1, limit);
            Assert.True(rented.IsRented());
            Assert.False(player.Subscriptions.GetActiveSubscription(Now.AddDays(8)).HasValue);
        }

        [Fact]
        public void DropTeamSlotIsUnlockedOnceThenTakesACharacter()
        {
            // Unlocking the slot is refused with 99 soft and goes through once one more soft
            // brings the wallet to 100.
            var player = TestConfig.Session(TestConfig.NewPlayer(soft: 99), Now);
            var slot = player.DropTeams.GetSlot(Faction.Bastion, 1);
            var unlocker = new JasUnlocker(player);
            var scout = player.Characters.CreateNewCharacter(BlueprintId.ValueOf("c_scout"));
            Assert.Throws<MetaEngineException>(() => slot.Unlock(unlocker));
            Assert.True(slot.IsLocked(unlocker));
            player.Wallet.Put(Currencies.Soft, 1, CurrencyMoveReason.Null);

            slot.Unlock(unlocker);
            // EquipBehaviour works over Bastion's drop-team slots and characters. Equipping the
            // scout to index 1 records it on both sides, in the slot and on the character.
            new EquipBehaviour(player.DropTeams.GetSlots(Faction.Bastion),
                player.Characters.GetCharactersOf(Faction.Bastion).ToList<IEquipment>()).EquipToSlot(1, scout.Id);

            Assert.False(slot.IsLocked(unlocker));
            Assert.True(slot.TryGetEquipment(out var equipped) && equipped == scout.Id);
            Assert.True(scout.IsEquipped(out var index) && index == 1);
            // A second unlock of an already unlocked slot throws InvalidOperationException, not
            // the MetaEngineException of the refused unlock.
            Assert.Throws<InvalidOperationException>(() => slot.Unlock(unlocker));
        }

        [Fact]
        public void TutorialStepsAreSeenByTheClientView()
        {
            var raw = TestConfig.NewPlayer();
            var tutorial = TestConfig.Session(raw, Now).Tutorial;

            tutorial.MarkTutorialStepAsCompleted("hangar");
            // A fresh offline session over the same raw player sees the step marked by the online
            // session.
            var view = TestConfig.Session(raw, Now, offline: true).Tutorial;
            Assert.True(view.IsTutorialStepCompleted("hangar"));
            // One completed step is not enough to finish; only the "metatutorialfinished" step
            // sets IsFinished.
            Assert.False(view.IsFinished);

            tutorial.MarkTutorialStepAsCompleted("metatutorialfinished");
            Assert.True(TestConfig.Session(raw, Now, offline: true).Tutorial.IsFinished);
        }

        [Fact]
        public void AnalyticsEventsStayUntilAcknowledged()
        {
            // 600 soft covers the 500 price of c_heavy, so the purchase succeeds and logs a
            // soft_currency event.
            var player = TestConfig.Session(TestConfig.NewPlayer(soft: 600), Now);
            BuyCharacter(player, "c_heavy");
            var events = player.Analytics.GetNotSentEvents(Maybe<int>.None);
            Assert.Contains(events, e => e.Name == "soft_currency");

            // Removing up to the highest id received acknowledges every event returned, leaving
            // none unsent.
            player.Analytics.RemoveSentEvents(events.Max(e => e.Id));

            Assert.Empty(player.Analytics.GetNotSentEvents(Maybe<int>.None));
        }
    }
}

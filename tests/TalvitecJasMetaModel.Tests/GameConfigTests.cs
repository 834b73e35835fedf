/*
 * Tests that a raw blueprint config run through TestConfig.Parse yields a result whose IsSuccess,
 * IsFail and Errors describe it, and that a successful result's Model.Config reads back with
 * JasGameConfig.CreateFrom. The first test checks sample values from the unchanged raw config. The
 * others start from TestConfig.Raw(), drop or replace one table or add one blueprint built with
 * BlueprintBuilder, and check the error message or its source. Each test builds its own config, so
 * no state is shared between them.
 */
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.TestKit;
using Xunit;

namespace TalvitecJasMetaModel.Tests
{
    /// <summary>
    /// The raw config is validated and built by JasGameConfigParser on the server, and
    /// read back by the client through JasGameConfig.CreateFrom.
    /// </summary>
    public class GameConfigTests
    {
        [Fact]
        public void RawConfigIsBuiltAndReadByTheClient()
        {
            var built = TestConfig.Parse(TestConfig.Raw());

            Assert.True(built.IsSuccess);
            var config = JasGameConfig.CreateFrom(built.Model.Config);
            // Single() also asserts that c_heavy has exactly one requirement, and the IsType check
            // makes that requirement a price.
            var price = Assert.IsType<PriceRequirement>(config.Characters[BlueprintId.ValueOf("c_heavy")].Requirements.Entries.Single());
            Assert.Equal(500, price.Value.Amount);
            Assert.Equal(10, config.LootBoxShop.Slots["paid"].Price.Get().Amount);
            Assert.Equal(1, config.LootBoxShop.Slots["free"].DailyLimit.Get().Count);
            Assert.Equal(2, config.WeeklyCalendars.Single().Entries.Count);
            // Sorting the ids makes the check independent of the order the quests are listed in
            // the config.
            Assert.Equal(new[] { "q_headshots", "q_kills", "q_next", "q_play", "q_win" }, config.Quests.Quests.Select(q => q.Id).OrderBy(id => id));
            // GetOrElse(0) turns a missing re-roll limit into 0, so an absent limit fails this
            // check instead of throwing.
            Assert.Equal(1, config.Quests.Groups.Single(g => g.Id == "daily").MaxReRolls.GetOrElse(0));
            Assert.Equal("premium_week", config.SubscriptionsShop.Entries.Single().Sku);
            Assert.Equal(3, config.AccountProgression.Entries.Count - 1);
        }

        [Fact]
        public void BadEntryIsReportedWithItsBlueprint()
        {
            var badSlot = new BlueprintBuilder().WithId("loot_box_shop")
                .AddAttribute("slotId", "broken").AddAttribute("rarity", "Tier1").AddAttribute("reward", "no_such_reward")
                .Build();
            // The valid loot_box_shop table is removed first, so the broken slot is the only
            // source of error; Assert.Single below relies on that.
            var raw = new GameConfig(new BlueprintsCollection(
                TestConfig.Raw().Blueprints.Where(b => b.Id.Value != "loot_box_shop"))).AddBlueprint(badSlot);

            var built = TestConfig.Parse(raw);

            Assert.True(built.IsFail);
            var error = Assert.Single(built.Errors);
            Assert.Equal("Blueprint(id=loot_box_shop)", error.Source);
        }

        [Fact]
        public void EveryMissingTableIsReported()
        {
            // EndsWith is case-sensitive and matches the lowercase ids the raw config uses, so
            // both the soft and the hard pack tables are removed; that is why two errors are
            // expected.
            var raw = new GameConfig(new BlueprintsCollection(
                TestConfig.Raw().Blueprints.Where(b => !b.Id.Value.EndsWith("packscurrencyshop"))));

            var built = TestConfig.Parse(raw);

            Assert.Equal(2, built.Errors.Count(e => e.Message.Contains("packs configuration not found")));
        }

        [Fact]
        public void SoftPackMustNameAReward()
        {
            // This mixed-case id replaces the lowercase table removed below, and the test expects
            // the parser to read it as the soft pack table, because the reward error can only come
            // from there.
            var badPack = new BlueprintBuilder().WithId("SoftPacksCurrencyShop")
                .AddAttribute("Id", "soft_pack").AddAttribute("Reward", "no_such_reward")
                .AddAttribute("Currency", "hard").AddAttribute("CurrencyAmount", 5).Build();
            var raw = new GameConfig(new BlueprintsCollection(
                TestConfig.Raw().Blueprints.Where(b => b.Id.Value != "softpackscurrencyshop"))).AddBlueprint(badPack);

            var built = TestConfig.Parse(raw);

            Assert.True(built.IsFail);
            Assert.Contains(built.Errors, e => e.Message == "Rewards container not exists: no_such_reward");
        }

        [Fact]
        public void EachHardPackHasItsOwnId()
        {
            // SeparateBundle makes one blueprint hold two entries; neither has an Id attribute, so
            // each entry's id comes from its Iap value, in the order given.
            var packs = new BlueprintBuilder().WithId("HardPacksCurrencyShop").AddAttribute("Iap", "gems_small")
                .SeparateBundle().AddAttribute("Iap", "gems_big").Build();
            var raw = new GameConfig(new BlueprintsCollection(
                TestConfig.Raw().Blueprints.Where(b => b.Id.Value != "hardpackscurrencyshop"))).AddBlueprint(packs);

            var config = JasGameConfig.CreateFrom(TestConfig.Parse(raw).Model.Config);

            Assert.Equal(new[] { "gems_small", "gems_big" }, config.CurrencyShopDescription.HardEntries.Select(e => e.Id));
        }

        [Fact]
        public void CalendarBonusMustNameACalendar()
        {
            // Both extra amounts are zero, so the unknown calendar named by bonusValue is the only
            // fault.
            var subscription = new BlueprintBuilder().WithId("gold").WithTags("subscription")
                .AddAttribute("tier", "Tier2").AddAttribute("additionalGold", 0).AddAttribute("additionalSilver", 0)
                .AddAttribute("bonusType", "WeeklyCalendar").AddAttribute("bonusValue", "no_such_calendar").Build();

            var built = TestConfig.Parse(TestConfig.Raw().AddBlueprint(subscription));

            Assert.True(built.IsFail);
            Assert.Contains(built.Errors, e => e.Message == "Weekly calendar not found: no_such_calendar");
        }

        [Fact]
        public void BadCommonSettingIsReported()
        {
            // The value "ten seconds" is not in a duration form such as '10s', which the error
            // message expects.
            var settings = new BlueprintBuilder().WithId("Settings")
                .AddAttribute("name", "TDM.Duration").AddAttribute("value", "ten seconds").Build();

            var built = TestConfig.Parse(TestConfig.Raw().AddBlueprint(settings));

            Assert.True(built.IsFail);
            Assert.Contains(built.Errors, e => e.Message == "Invalid format. Valid value examples: '10s', '24h'");
        }
    }
}

using System.Linq;
using System.Threading.Tasks;
using Opencoding.Console;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using TalvitecJas.Tests.Meta;
using Tayx.Graphy;
using Xunit;
using Zenject;

namespace TalvitecJas.Tests.DeveloperTools
{
    public class DeveloperConsoleTests
    {
        [Fact]
        public void TypedLineRunsTheCommonContextCommand()
        {
            var container = new DiContainer();
            container.Bind<IGuiManager>().FromInstance(
                new GUIManager(new GUIManagerContext(null, null, new UguiVisualizer(null), null, container)));
            container.Bind<ILocalizationManager>().FromInstance(new ManagerLocalization());
            new ManagerDevelopersConsole(container);

            Assert.True(DebugConsole.TypeLine("Graphy true"));
            Assert.True(GraphyManager.Instance.IsEnabled);
            Assert.True(DebugConsole.TypeLine("Graphy false"));
            Assert.False(GraphyManager.Instance.IsEnabled);
        }

        /// <summary>
        /// C34: the command Meta.GrantCurrencyAndFactionExp sends gives the amount of every currency
        /// and upgrade token and as exp to every faction; with SkipLevelRewards the levels rise and
        /// their rewards are not granted.
        /// </summary>
        [Fact]
        public async Task GrantCurrencyAndFactionExpSkipsTheLevelRewards()
        {
            var client = await MetaClient.SignIn();
            var before = client.PlayerManager.PlayerState;
            var soft = before.Wallet.Get(Currencies.Soft);
            var levels = Faction.All.Select(faction => before.AccountProgression[faction].Level).ToArray();

            await client.PlayerManager.ExecuteCommand(new GrantCurrencyAndFactionExpCommand { Amount = 1000, SkipLevelRewards = true });

            var player = client.PlayerManager.PlayerState;
            Assert.Equal(soft + 1000, player.Wallet.Get(Currencies.Soft));
            Assert.All(TokensProvider.CharacterTokens.Concat(TokensProvider.WeaponTokens), token => Assert.Equal(1000, player.Wallet.Get(token)));
            Assert.All(Faction.All.Zip(levels), pair => Assert.True(player.AccountProgression[pair.First].Level > pair.Second));
        }
    }
}

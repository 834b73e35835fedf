using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.RateUs;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using TalvitecJas.Tests.Meta;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.App
{
    /// <summary>Rate us and feedback.</summary>
    [Collection("Unity engine state")]
    public class RateUsTests
    {
        /// <summary>
        /// RateUsManager, injected as LobbyContainer binds it, shows the rate-us dialog once the
        /// retry battle count is reached; a low rating leads to the feedback dialog, whose text
        /// goes out as a feedback mail, and then to the thanks dialog; rate us is not shown again.
        /// </summary>
        [Fact]
        public async Task LowRatingLeadsToFeedbackMailAndThanks()
        {
            var (gui, settings, rateUs) = await ShowRateUs(new EnvironmentSettings());

            rateUs.Stars.SelectedStarsCount.Value = 2;
            rateUs.OnClickSubmit.Dispatch(rateUs, GameEventArgs.Empty);
            var feedback = Assert.IsType<GuiControllerFeedbackDialog>(Current(gui, GuiMap.FeedbackDialog));
            feedback.OnClickSubmit.Dispatch(feedback, new GameEventSimpleArg<string>("More maps"));

            Assert.IsType<GuiControllerRateUsThanksDialog>(Current(gui, GuiMap.RateUsThanksDialog));
            var mail = Assert.Single(Application.openedUrls);
            Assert.StartsWith("mailto:", mail);
            Assert.Contains("More%20maps", mail);
            Assert.Equal(RateUsMode.Completed, settings.RateUsState);
        }

        /// <summary>
        /// A rating of 4 stars or more shows the thanks dialog and opens the store link of the
        /// platform the client runs on (android here), from the environment's settings.
        /// </summary>
        [Fact]
        public async Task HighRatingOpensThePlatformsStoreLink()
        {
            var (gui, _, rateUs) = await ShowRateUs(new EnvironmentSettings
            {
                platforms = new[]
                {
                    new Platform { platform = "ios", link = "https://store.example/ios" },
                    new Platform { platform = "android", link = "https://store.example/android" },
                },
            });

            rateUs.Stars.SelectedStarsCount.Value = 5;
            rateUs.OnClickSubmit.Dispatch(rateUs, GameEventArgs.Empty);

            Assert.IsType<GuiControllerRateUsThanksDialog>(Current(gui, GuiMap.RateUsThanksDialog));
            Assert.Equal(new[] { "https://store.example/android" }, Application.openedUrls);
        }

        /// <summary>RateUsManager, injected as LobbyContainer binds it, with its retry battle count reached.</summary>
        private static async Task<(GUIManager, IManagerPlayerSettings, GuiControllerRateUsDialog)> ShowRateUs(EnvironmentSettings environmentSettings)
        {
            var start = new AppContainer();
            var di = start.Application.Di;
            di.BindInstance<IPlayerManagerHighLevel>((await MetaClient.SignIn()).PlayerManager);
            di.BindInstance(environmentSettings);
            var settings = di.Resolve<IManagerPlayerSettings>();
            settings.RateUsState = RateUsMode.RepeatShow;
            settings.BattlesCountRetryShowRateUs = 0;
            var gui = (GUIManager)start.Application.GuiManager;
            Application.openedUrls.Clear();

            di.Instantiate<RateUsManager>().TryShow();

            return (gui, settings, Assert.IsType<GuiControllerRateUsDialog>(Current(gui, GuiMap.RateUsDialog)));
        }

        private static object Current(GUIManager gui, ViewDescription dialog)
        {
            var shown = gui.GetCurrentView(new List<string>());
            Assert.Equal(dialog.PathToPrefab, shown.ViewDescription.PathToPrefab);
            return shown.Controller;
        }
    }
}

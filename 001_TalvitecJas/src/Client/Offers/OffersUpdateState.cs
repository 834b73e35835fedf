/*
 * On entering, brings offers up to date, logs the result, and moves straight on to the next menu
 * state.
 */
namespace Talvitec.Jas.Client.Offers;

using Shared.Logging;
using Talvitec.Analytics.Client;
using Persistence;
using SceneManagement;
using UnityEngine;
using WeeklyCalendar;
using Zenject;

public sealed class OffersUpdateState : BaseApplicationState
{
    private static readonly ILog Log = LogManager.CreateLog<OffersUpdateState>();

    [Inject] private readonly OffersController _offersController;
    [Inject] private readonly MenuHelper _menuHelper;

    public OffersUpdateState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
    {
    }

    protected override void CustomEnter()
    {
        base.CustomEnter();
        _offersController.Initialize();

        Log.Info(_offersController.ActiveOffer.TryGet(out var activeOffer)
            ? $"Current offer is: `{activeOffer.Id}`"
            : "Player doesn't have active offer");


        // The counter must be exactly 1, so the weekly calendar is chosen only when
        // IncrementMenuOpen has run once. At 0 or at 2 and above, the main screen is chosen.
        var next = _menuHelper.IsFirstTimeMenuOpenDuringSession
            ? typeof(WeeklyCalendarState)
            : typeof(MainScreenState);
        ChangeState(next);
    }
}

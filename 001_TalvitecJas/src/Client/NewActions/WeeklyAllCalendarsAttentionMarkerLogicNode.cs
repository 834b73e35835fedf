/*
 * Counts weekly calendars that need the player's attention. A calendar counts when its reward can
 * be claimed or when it has not been recorded as visited. The instance method sums this over all
 * of the player's calendars using injected services. The static overload gives 0 or 1 for a single
 * calendar from explicitly passed services, so other code can apply the same rule without an
 * instance.
 */
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.WeeklyCalendar;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class WeeklyAllCalendarsAttentionMarkerLogicNode : BaseAttentionMarkerLogicNode
    {
        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager;
        
        [Inject]
        private readonly VisitedCalendarsStorage _visitedCalendarsStorage;
        
        private bool HasCalendarNotification(PlayerWeeklyCalendar calendar)
        {
            return HasCalendarNotification(_playerManager, _visitedCalendarsStorage, calendar);
        }

        public override int GetAttentionsCount()
        {
            var attentionsCount = 0;

            foreach (var calendar in _playerManager.PlayerState.WeeklyCalendars)
            {
                if (HasCalendarNotification(calendar))
                {
                    attentionsCount++;
                }
            }

            return attentionsCount;
        }

        /// <summary>
        /// Claimability is checked first, and the visited storage is consulted only when no reward
        /// can be claimed.
        /// </summary>
        private static bool HasCalendarNotification(IPlayerManagerHighLevel playerManagerHighLevel,
            VisitedCalendarsStorage visitedCalendarsStorage, PlayerWeeklyCalendar calendar)
        {
            return playerManagerHighLevel.CanClaimCalendarReward(calendar) ||
                   !visitedCalendarsStorage.WasCalendarVisited(calendar.Id, calendar);
        }
        
        /// <summary>
        /// Lets WeeklyCalendarAttentionMarkerResolver apply the same rule to one calendar without
        /// an instance of this node.
        /// </summary>
        public static int GetAttentionsCount(IPlayerManagerHighLevel playerManagerHighLevel,
            VisitedCalendarsStorage visitedCalendarsStorage, PlayerWeeklyCalendar calendar)
        {
            if (!HasCalendarNotification(playerManagerHighLevel, visitedCalendarsStorage, calendar))
            {
                return 0;
            }

            return 1;
        }
    }
}

/*
 * Answers true when any of the player's weekly calendars has exactly the given id, false
 * otherwise.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Meta;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class DirectCalendarIdTrackResolver : NewActionTrackerResolver
    {
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;

        public override bool TryResolveId(string id, ref List<IAttentionMarkerTracker> trackers)
        {
            foreach (var calendar in _playerManager.PlayerState.WeeklyCalendars)
            {
                // Ordinal string equality; a null id matches only a calendar whose id is null.
                if (calendar.Id == id)
                    return true;
            }

            return false;
        }
    }
}

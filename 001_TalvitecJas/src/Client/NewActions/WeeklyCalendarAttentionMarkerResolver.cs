/*
 * Resolves an attention count for a marker id. When the id matches one of the player's weekly
 * calendars, that calendar's 0 or 1 from the shared rule is returned. Otherwise the lookup falls
 * back to the serialized tree config, and an id neither path recognizes gives 0.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.WeeklyCalendar;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class WeeklyCalendarAttentionMarkerResolver : BaseAttentionMarkerResolver
    {
        [SerializeField] private AttentionMarkerTreeViewConfig resolverTree;

        [Inject] private readonly IPlayerManagerHighLevel _playerManager;

        [Inject] private readonly VisitedCalendarsStorage _visitedCalendarsStorage;

        private readonly List<IAttentionMarkerTracker> _attentionMarkerTrackers = new List<IAttentionMarkerTracker>();

        public override int Get(string id)
        {
            int value;

            // A calendar id match takes priority over the tree lookup, even when that calendar's
            // count is 0.
            if (TryGetCountById(id, out value)) return value;

            if (TryGetByTreeView(resolverTree, _attentionMarkerTrackers, id, out value)) return value;

            return 0;
        }
        
        /// <summary>
        /// Scans the player's calendars in order, and the first one whose Id equals the marker id
        /// decides the result.
        /// </summary>
        private bool TryGetCountById(string id, out int value)
        {
            foreach (var playerCalendar in _playerManager.PlayerState.WeeklyCalendars)
            {
                if (playerCalendar.Id == id)
                {
                    value = WeeklyAllCalendarsAttentionMarkerLogicNode.GetAttentionsCount(_playerManager,
                        _visitedCalendarsStorage,
                        playerCalendar);
                    return true;
                }
            }

            // The out value must be assigned even when no calendar matches.
            value = 0;

            return false;
        }

        public override void Inject(DiContainer container)
        {
            base.Inject(container);
            // The serialized tree config is injected with the same container after the base
            // injection.
            resolverTree.Inject(container);
        }
    }
}

/*
 * Resolver for quest markers. An id naming a quest gives 1 or 0 for that quest alone; any other id
 * is looked up in the tree config and summed, and otherwise the result is 0. Inject also injects
 * every node of the tree, which the quest logic nodes need for their player manager.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Meta;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class QuestsAttentionMarkerResolver : BaseAttentionMarkerResolver
    {
        [SerializeField] private AttentionMarkerTreeViewConfig resolverTree;

        [Inject] private readonly IPlayerManagerHighLevel _playerManager;

        private readonly List<IAttentionMarkerTracker> _attentionMarkerTrackers = new List<IAttentionMarkerTracker>();

        public override int Get(string id)
        {
            if (TryGetCountById(id, out var value))
                return value;

            if (TryGetByTreeView(resolverTree, _attentionMarkerTrackers, id, out value))
                return value;

            return 0;
        }

        private bool TryGetCountById(string id, out int value)
        {
            var action = _playerManager.PlayerState.QuestsManager.Quests.TryGetWithId(id);

            if (action.TryGet(out var quest))
            {
                // A found quest always ends the lookup with true, so a quest id never falls
                // through to the tree even when it is not claimable; its state is not checked
                // here.
                if (_playerManager.CanClaimQuestBySubscription(
                        quest))
                {
                    value = 1;
                    return true;
                }

                value = 0;
                return true;
            }

            value = 0;
            return false;
        }

        public override void Inject(DiContainer container)
        {
            base.Inject(container);
            resolverTree.Inject(container);
        }
    }
}

/*
 * Resolver for shop markers that answers only through its tree config: the id's subtree sum, or 0
 * for an id the tree lacks.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Meta;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class ShopAttentionMarkerResolver : BaseAttentionMarkerResolver
    {
        [SerializeField] private AttentionMarkerTreeViewConfig resolverTree;

        [Inject] private readonly IPlayerManagerHighLevel _playerManager;

        private readonly List<IAttentionMarkerTracker> _attentionMarkerTrackers = new List<IAttentionMarkerTracker>();

        public override int Get(string id)
        {
            if (TryGetByTreeView(resolverTree, _attentionMarkerTrackers, id, out var value))
                return value;

            return 0;
        }

        public override void Inject(DiContainer container)
        {
            // Inject the tree nodes too, so logic nodes with [Inject] fields are ready before Get
            // runs them.
            base.Inject(container);
            resolverTree.Inject(container);
        }
    }
}

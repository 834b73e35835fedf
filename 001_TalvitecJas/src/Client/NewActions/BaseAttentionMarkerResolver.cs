/*
 * Base for resolvers that turn an id into an attention count. Inject fills the resolver's own
 * [Inject] fields, and TryGetByTreeView lets subclasses answer by summing the trackers a tree
 * config returns for the id.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public abstract class BaseAttentionMarkerResolver : ScriptableObject, IAttentionMarkerResolver
    {
        public abstract int Get(string id);

        public virtual void Inject(DiContainer container)
        {
            container.Inject(this);
        }

        protected bool TryGetByTreeView(AttentionMarkerTreeViewConfig tree,
            List<IAttentionMarkerTracker> attentionTrackers, string id, out int value)
        {
            attentionTrackers.Clear();

            value = 0;

            if (tree.TryFillTrackers(id, attentionTrackers))
            {
                // Sum over the node and its whole subtree; the result is false with value 0 when
                // the tree has no such id.
                foreach (var tracker in attentionTrackers) value += tracker.GetAttentionsCount();

                return true;
            }

            return false;
        }
    }
}

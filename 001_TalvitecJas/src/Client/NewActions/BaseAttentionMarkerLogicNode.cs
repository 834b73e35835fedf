/*
 * Asset-backed counting node placed in trees; each subclass returns its own attention count.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public abstract class BaseAttentionMarkerLogicNode : ScriptableObject, IAttentionMarkerTracker
    {
        public abstract int GetAttentionsCount();
    }
}

/*
 * Strategy that checks an id and may add matching trackers to the given list; it returns whether
 * it recognised the id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public abstract class NewActionTrackerResolver : ScriptableObject
    {
        public abstract bool TryResolveId(string id, ref List<IAttentionMarkerTracker> trackers);
    }
}

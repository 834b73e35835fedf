/*
 * Id tracker with a fixed inspector id, set once in Init; there is nothing to release on Dispose.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public class StaticIdTracker : AttentionMarkerIdTracker
    {
        [SerializeField] private string id;

        public override void Init()
        {
            TrackId.Value = id;
        }

        public override void Dispose()
        {
        }
    }
}

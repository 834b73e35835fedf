/*
 * Base for components that publish the id a marker counts for; Init starts tracking and Dispose
 * stops it.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public abstract class AttentionMarkerIdTracker : MonoBehaviour
    {
        public NotifierProperty<string> TrackId { get; } = new NotifierProperty<string>();

        public abstract void Init();

        public abstract void Dispose();
    }
}

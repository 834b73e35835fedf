/*
 * Per-path settings read by the dolly camera: a fixed or random start position and an optional
 * speed override. The ShowIf and HideIf attributes only change which fields the inspector shows,
 * and every value stays serialized.
 */
using NaughtyAttributes;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public sealed class DollyTrackExtensionSettings : MonoBehaviour
    {
        [field: SerializeField]
        public bool StartAtRandomPoint { get; set; }

        [field: SerializeField, ShowIf("StartAtRandomPoint")]
        public float MinPathPos { get; private set; }
        
        [field: SerializeField, ShowIf("StartAtRandomPoint")]
        public float MaxPathPos { get; private set; }
        
        [field: SerializeField, HideIf("StartAtRandomPoint")]
        public float InitialPathPos { get; private set; }

        [field: SerializeField]
        public bool OverrideSpeed { get; private set; }
        
        [field: SerializeField, ShowIf("OverrideSpeed")]
        public float Speed { get; private set; }
    }
}

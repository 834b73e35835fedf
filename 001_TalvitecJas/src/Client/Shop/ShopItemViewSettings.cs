/*
 * Per-model placement tweaks for shop previews: a local offset, a yaw angle in degrees and a
 * scale.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Shop
{
    public sealed class ShopItemViewSettings : MonoBehaviour
    {
        public Vector3 modelOffset;
        public float modelInitialRotation;
        public Vector3 modelScale = Vector3.one;
    }
}

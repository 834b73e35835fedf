/*
 * Inspector-set win point threshold, default 10000, plus a coefficient array that starts empty.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Settings
{
    public class BeaconRushSettings : MonoBehaviour
    {
        public float winPoints = 10000;
        public float[] winPointsCoefficient = System.Array.Empty<float>();
    }
}

/*
 * Prefab MonoBehaviour setting how many targets a weapon spreads projectiles over.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class WeaponMultipleTargets : MonoBehaviour
    {
        /// <summary>
        /// The Inspector limits this to 2–10, with a default of 5.
        /// </summary>
        [Range(2, 10)] public int targetsCount = 5;
    }
}

/*
 * Holds inspector values that ProjectileDescriptionBase reads, when present on the same object, to
 * give projectiles changing speed.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class ProjectileDynamicSpeedSettings: MonoBehaviour
    {
        [SerializeField] public AnimationCurve speedCurve;
        [SerializeField] public float startSpeed;
        [SerializeField] public float speedChangeTime;
    }
}

/*
 * Holds a volume curve function together with start and end volume values. Fields are readonly,
 * and ProjectilesFactory attaches instances to projectiles through ProjectileVolumeComponent.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
    public sealed class ProjectileVolumeSettings
    {
        public readonly Func<float, float> VolumeCurve;
        public readonly float StartVolume;
        public readonly float EndVolume;

        public ProjectileVolumeSettings(Func<float, float> volumeCurve, float startVolume, float endVolume)
        {
            VolumeCurve = volumeCurve;
            StartVolume = startVolume;
            EndVolume = endVolume;
        }
    }
}

/*
 * Describes a speed ramp: speedFunc maps progress from 0 to 1 to a blend factor between startSpeed
 * and endSpeed over speedChangeTime.
 */
#pragma warning disable CS8618
using System;
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Client]
    public class ProjectileDynamicSpeedComponent : IComponent {
        public Func<float, float> speedFunc;
        public float startSpeed;
        public float endSpeed;
        public float speedChangeTime;
    }
}

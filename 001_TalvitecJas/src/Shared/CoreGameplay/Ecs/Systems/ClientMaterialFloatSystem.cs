/*
 * Each frame, advances a timer on every client entity with a MaterialFloat component and writes an
 * eased value between from and to into a float property of its material, stopping once the timer
 * reaches its duration.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;

using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems
{
    public class ClientMaterialFloatSystem : IExecuteSystem
    {
        private readonly IGroup<ClientEntity> _alphaTrails;
        private readonly ITimeService _timeService;

        public ClientMaterialFloatSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _alphaTrails = contexts.client.GetGroup(ClientMatcher.MaterialFloat);
        }

        public void Execute()
        {
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;
            foreach (var alphaTrail in _alphaTrails)
            {
                UpdateAlpha(alphaTrail, deltaTime);
            }
        }

        private void UpdateAlpha(ClientEntity entity, float deltaTime)
        {
            MaterialFloatComponent materialFloat = entity.materialFloat;
            if (materialFloat.material == null)
            {
                return;
            }

            // A finished animation does nothing. A duration of zero or less also counts as
            // finished whenever currentTime is at least that large, which keeps a zero divisor out
            // of the division below.
            float time = materialFloat.time;
            float currentTime = materialFloat.currentTime;
            if (currentTime >= time)
                return;

            // Clamping makes the last step land exactly at progress 1. For example, with time 0.5,
            // currentTime 0.4 and delta 0.2, the sum 0.6 is cut back to 0.5.
            currentTime += deltaTime;
            if (currentTime > time)
            {
                currentTime = time;
            }
            // The component is changed in place rather than replaced, so the stored progress
            // carries over to the next frame without raising a replace event.
            materialFloat.currentTime = currentTime;

            // func maps linear progress from 0 to 1 onto an easing factor, and Mathf.Lerp clamps
            // that factor to the 0 to 1 range.
            float t = materialFloat.func.Invoke(currentTime / time);
            materialFloat.material.SetFloat(materialFloat.idProperty, Mathf.Lerp(materialFloat.from, materialFloat.to, t));
        }
    }
}

/*
 * Each frame, turns area-of-effect shake impulse events into camera shake influences whose
 * settings are blended between the event's max and min by the camera's distance from the impulse
 * centre.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.CameraInfluences
{
    public class WatchImpulseCameraSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<EventsEntity> _doTweenShakeImpulses;

        public WatchImpulseCameraSystem(Contexts contexts)
        {
            _contexts = contexts;

            _doTweenShakeImpulses = contexts.events.GetGroup(EventsMatcher.DoTweenAoeShakeImpulse);
        }
        
        public void Execute()
        {
            // Without a camera there is nothing to shake, so events are left untouched this frame.
            if(!_contexts.client.hasCamera)
                return;
            
            // The group is only read here and no event entity is removed, so an event adds a new
            // shake on every frame it remains in the events context.
            foreach (var sourceEntity in _doTweenShakeImpulses)
            {
                var data = sourceEntity.doTweenAoeShakeImpulse;
                var camera = _contexts.client.camera.Camera.Camera;
                var distance = Vector3.Distance(camera.transform.position, data.position);
                if(distance > data.radius)
                    continue;

                // Gives 0 at the centre and 1 at the edge. With radius 10 and distance 5 it is
                // 0.5, so each setting sits halfway between max and min. The (int) cast on vibrato
                // truncates, so a blended 7.8 becomes 7. fadeOut and snapping are not blended and
                // always come from max.
                var lerpValue = Mathf.InverseLerp(0, data.radius, distance);
                var influenceData = new DoTweenPositionShakeData
                {
                    duration = Mathf.Lerp(data.max.duration, data.min.duration, lerpValue),
                    randomness = Mathf.Lerp(data.max.randomness, data.min.randomness, lerpValue),
                    strength = Vector3.Lerp(data.max.strength, data.min.strength, lerpValue),
                    vibrato = (int) Mathf.Lerp(data.max.vibrato, data.min.vibrato, lerpValue),
                    fadeOut = data.max.fadeOut,
                    snapping = data.max.snapping
                };
                
                _contexts.client.camera.Camera.AddInfluence(new DynamicToTweenShakePositionCameraInfluence(influenceData));
            }
        }
    }
}

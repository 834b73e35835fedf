/*
 * Delays unregistering a GameObject from the sound service. A client entity carries the seconds
 * left and the target, and the system counts it down each frame. At zero it unregisters the target
 * if the target is registered and inactive, waits another second if the target is still active,
 * and otherwise destroys the timer entity.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound {
    [Client]
    public class UnregisterSoundTimerComponent : IComponent {
        public float timer;
        public GameObject target;
    }
    
    public class UnregisterSoundTimerSystem : IExecuteSystem {
        private readonly ISoundService _soundService;
        private readonly ITimeService _timeService;
        private readonly IGroup<ClientEntity> _timers;

        public UnregisterSoundTimerSystem(Contexts contexts, ISoundService soundService, ITimeService timeService) {
            _soundService = soundService;
            _timeService = timeService;
            _timers = contexts.client.GetGroup(ClientMatcher.UnregisterSoundTimer);
        }

        public void Execute() {
            if (_timers.count == 0) {
                return;
            }

            float deltaTime = _timeService.TimeSinceLastFrameSeconds;
            foreach (ClientEntity timer in _timers) {
                UnregisterSoundTimerComponent component = timer.unregisterSoundTimer;
                if (component.target == null) {
                    // A destroyed target compares equal to null in Unity, so its timer is simply
                    // discarded.
                    timer.AddDestroy(0);
                    continue;
                }
                
                component.timer -= deltaTime;
                if (component.timer > 0) {
                    continue;
                }

                if (_soundService.IsObjectRegistered(component.target)) {
                    if (component.target.activeSelf) {
                        // An active target keeps its registration and is checked again one second
                        // later, for as long as it stays active.
                        component.timer = 1;
                        continue;
                    }
                    
                    _soundService.UnregisterObject(component.target);
                }
                
                timer.AddDestroy(0);
            }
        }
    }
}

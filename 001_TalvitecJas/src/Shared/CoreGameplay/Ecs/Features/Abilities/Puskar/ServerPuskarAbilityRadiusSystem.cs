/*
 * Each frame, grows the live zone radius of active Puskar abilities toward the configured radius
 * at the configured speed, and resets it to 0 for abilities deactivated in this frame.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public sealed class ServerPuskarAbilityRadiusSystem: Entitas.IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly Entitas.IGroup<ServerEntity> _activeAbilities;
        private readonly Entitas.IGroup<ServerEntity> _deactivatedAbilitiesInThisFrame;
        
        public ServerPuskarAbilityRadiusSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;

            _activeAbilities = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.PuskarAbility, ServerMatcher.Active));
            _deactivatedAbilitiesInThisFrame = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.PuskarAbility, ServerMatcher.DeactivatedInThisFrame));
        }
        
        public void Execute()
        {
            UpdateActiveAbilities();
            // Deactivation runs second, so an ability that is both active and deactivated in the
            // same frame ends the frame with a radius of 0.
            DeactivateAbilities();
        }

        private void UpdateActiveAbilities()
        {
            if (_activeAbilities.count == 0)
                return;
            
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;
            
            foreach (var ability in _activeAbilities)
            {
                var ab = ability.puskarAbility;
                // A radius already at or above its target is left as it is, so lowering zoneRadius
                // during an activation does not shrink the zone.
                if (ab.actualZoneRadius.value >= ab.zoneRadius.value)
                    continue;

                // Example: zoneRadius 75 and zoneRadiusSpeed 50 reach full size in 1.5 s; a 0.02 s
                // frame adds 1 unit, and MoveTowards stops exactly at 75.
                ab.actualZoneRadius.value = Mathf.MoveTowards(ab.actualZoneRadius.value,
                    ab.zoneRadius.value, ab.zoneRadiusSpeed.value * deltaTime);
            }
        }
        
        private void DeactivateAbilities()
        {
            if (_deactivatedAbilitiesInThisFrame.count == 0)
                return;

            foreach (var ability in _deactivatedAbilitiesInThisFrame)
            {
                // Restarts the next activation from a zero radius.
                ability.puskarAbility.actualZoneRadius.value = 0;   
            }
        }
    }
}

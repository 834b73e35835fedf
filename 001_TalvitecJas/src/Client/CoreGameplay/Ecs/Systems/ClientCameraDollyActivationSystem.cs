/*
 * Puts the local player's camera into dolly mode while three things hold: the player's server
 * entity exists, it has no spawned character, and at least one drop team slot is unblocked. When
 * any of these fails, the dolly flag is cleared so the dolly can be activated again later. The
 * first activation happens at once. Every later one first stops the current camera behaviour and
 * then waits the after-death delay, counted from the time service's frame deltas.
 */
using System;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems ;

public class ClientCameraDollyActivationSystem : IExecuteSystem
{
    private bool _dollyActived;
    private readonly Contexts _contexts;
    private readonly CcgActorId _playerActorId;
    private readonly ITimeService _timeService;
    private readonly float _afterDeathDelaySeconds;
    private bool _delayActivated;
    private float _timeInDelaySeconds;
    /// <summary>
    /// False until the first activation attempt, which is why that first dolly activation skips the
    /// delay.
    /// </summary>
    private bool _delayActivationRequired;

    public ClientCameraDollyActivationSystem(CcgActorId playerActorId, Contexts contexts, ITimeService timeService, TimeSpan afterDeathDelay)
    {
        _playerActorId = playerActorId;
        _contexts = contexts;
        _afterDeathDelaySeconds = (float) afterDeathDelay.TotalSeconds;
        _timeService = timeService;
    }

    public void Execute()
    {
        ServerEntity serverPlayer = _contexts.server.GetEntityWithActor(_playerActorId);

        if (serverPlayer is null)
        {
            _dollyActived = false;
            return;
        }

        if (serverPlayer.hasSpawnedCharacter)
        {
            _dollyActived = false;
            return;
        }

        if (!_contexts.server.GetGroup(ServerMatcher.DropTeamSlot)
                      .AsEnumerable()
                      .Any(a => !a.isDropTeamSlotBlocked))
        {
            _dollyActived = false;
            return;
        }

        var deltaTime = _timeService.TimeSinceLastFrameSeconds;
        if (DelayRequired(deltaTime))
        {
            return;
        }

        ActivateDolly();
        _delayActivationRequired = true;
    }

    private bool DelayRequired(float deltaTime)
    {
        if (!_delayActivationRequired)
        {
            return false;
        }

        if (_dollyActived)
        {
            return false;
        }

        if (!_delayActivated)
        {
            // The starting frame only stops the current camera behaviour; its delta is not
            // counted.
            _delayActivated = true;
            _timeInDelaySeconds = 0;
            DisableCurrentCameraBehaviour();
            return true;
        }

        // With a 2 s delay and 0.5 s frames, the starting frame adds nothing, then 0.5, 1.0 and
        // 1.5 keep waiting, and 2.0 passes. The dolly therefore activates on the fifth frame.
        _timeInDelaySeconds += deltaTime;
        if (_timeInDelaySeconds < _afterDeathDelaySeconds)
        {
            return true;
        }

        _delayActivated = false;
        _delayActivationRequired = false;
        return false;
    }

    private void DisableCurrentCameraBehaviour()
    {
        if (!_contexts.client.hasCamera)
        {
            return;
        }

        _contexts.client.camera.Camera.StopCurrentBehaviour();
    }

    private void ActivateDolly()
    {
        if (_dollyActived)
        {
            return;
        }

        // Without a camera the dolly flag stays false, but Execute still sets the delay
        // requirement, so the next attempt goes through the delay.
        if (!_contexts.client.hasCamera)
        {
            return;
        }

        _contexts.client.camera.Camera.ActivateDolly();
        _dollyActived = true;
    }
}

/*
 * Copies mouse and keyboard state into the single player input entity on each Execute. It keeps
 * the existing move, look, ability and touch values and overwrites the fire, reload and targeting
 * flags, then sets the weapon-switch flags.
 */
namespace Talvitec.Jas.Client.PlayerInput;

using Entitas;
using Shared.CoreGameplay.Ecs.Components.Client.Events;
using Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

public class WeaponGroupPCInputBehaviour : IInputService
{
    public WeaponGroupPCInputBehaviour(Contexts contexts)
    {
        _inputs = contexts.input.GetGroup(InputMatcher.UpdatePlayerInputEvent);
    }

    private readonly IGroup<InputEntity> _inputs;
    /// <summary>
    /// Fire and reload report a held key; the targeting keys report only the frame of the press.
    /// </summary>
    private bool Fire => Input.GetKey(KeyCode.Mouse0);
    private bool Reload => Input.GetKey(KeyCode.R);

    private bool TargetLockModeSwitch => Input.GetKeyDown(KeyCode.Tab);
    private bool NextTarget => Input.GetKeyDown(KeyCode.E);
    private bool PreviousTarget => Input.GetKeyDown(KeyCode.Q);

    public void Execute()
    {
        // Without an input entity nothing is written.
        if (_inputs.count == 0) return;

        var entity = _inputs.GetSingleEntity();
        var eventData = entity.updatePlayerInputEvent;
        entity.ReplaceUpdatePlayerInputEvent(eventData.Move, eventData.Look,
            Fire, Reload, TargetLockModeSwitch, NextTarget, PreviousTarget,
            eventData.Ability, eventData.LookTouched
        );

        var switchData = ReadSwitchedWeapons();
        entity.ReplaceUpdatePlayerPetalsInputEvent(switchData);
    }

    public void Cleanup()
    {
    }

    private SwitchedWeaponsInputsEvent ReadSwitchedWeapons()
    {
        var result = SwitchedWeaponsInputsEvent.None;

        // Number keys 1 to 9 map to bits 0 to 8, so pressing 3 sets bit 2, value 4. Several keys
        // in one frame combine.
        for (var i = 0; i < 9; i++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1 + i))
                result |= (SwitchedWeaponsInputsEvent)(1 << i);
        }

        return result;
    }
}

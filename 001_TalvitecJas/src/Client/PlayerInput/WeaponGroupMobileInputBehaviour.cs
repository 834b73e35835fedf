/*
 * Each frame this rebuilds the player input event from the HUD weapon group buttons and the
 * keyboard: fire, reload, switching target-lock mode and next target. It also writes which weapon
 * slots were selected this frame. Move, Look, Ability and LookTouched are carried over from the
 * event's current values. Fire uses a countdown timer, and the two target buttons use
 * previous-frame flags. That makes this object stateful across frames, so one instance must run
 * once per frame.
 */
using Entitas;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.HudWeaponGroup;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.PlayerInput;

public class WeaponGroupMobileInputBehaviour : IInputService
{
    private readonly GuiControllerHudWeaponGroup _controller;
    private readonly IGroup<InputEntity> _inputs;
    private readonly IGroup<ClientEntity> _weapons;
    private readonly ClientEntity _playerEntity;
    /// <summary>
    /// These hold last frame's raw button state, so a held button reports true only on the frame it
    /// is first pressed.
    /// </summary>
    private bool _prevManualTargetLockButtonPressed;
    private bool _prevNextTargetButtonPressed;
    /// <summary>
    /// This is the seconds left in the mobile fire window. While it is above zero, touching the
    /// look area keeps firing.
    /// </summary>
    private float _timer;

    public WeaponGroupMobileInputBehaviour(Contexts contexts, GuiControllerHudWeaponGroup controller)
    {
        _playerEntity = contexts.GetLocalPlayerClientEntity();
        _controller = controller;
        _inputs = contexts.input.GetGroup(InputMatcher.UpdatePlayerInputEvent);

        _weapons = contexts.client.GetGroup(ClientMatcher
            .AllOf(ClientMatcher.Parent, ClientMatcher.Weapon));
    }

    public void Execute()
    {
        if (_inputs.count == 0)
        {
            return;
        }

        var input = _inputs.GetSingleEntity();
        var updateInput = input.updatePlayerInputEvent;
        // The seventh argument is always false on this path.
        input.ReplaceUpdatePlayerInputEvent(updateInput.Move, updateInput.Look,
            UpdateInputFire(updateInput), InputReload(),
            InputSwitchTargetLockMode(), InputNextTarget(), false,
            updateInput.Ability, updateInput.LookTouched);

        var petalsInput = ReadSwitchedWeapons();
        input.ReplaceUpdatePlayerPetalsInputEvent(petalsInput);
    }

    public void Cleanup()
    {
    }

    /// <summary>
    /// The fire button returns true and resets the timer to MobileFireTouchTimeOut. While the timer
    /// is positive, a look touch also fires and restarts it. Otherwise the timer counts down by
    /// deltaTime. For example, with a timeout of 0.5 and a 0.1 s frame, a look touch 0.3 s after
    /// release still fires, but one after 0.5 s does not.
    /// </summary>
    private bool UpdateInputFire(UpdatePlayerInputEvent inputEvent)
    {
        if (_controller.InputFire)
        {
            _timer = GameSettings.Instance.MobileFireTouchTimeOut;
            return true;
        }

        if (_timer > 0f && inputEvent.LookTouched)
        {
            _timer = GameSettings.Instance.MobileFireTouchTimeOut;
            return true;
        }

        if (_timer > 0f)
        {
            _timer -= UnityEngine.Time.deltaTime;
        }

        return false;
    }

    private bool InputReload()
    {
        return _controller.InputReload || Input.GetKey(KeyCode.R);
    }

    private bool InputSwitchTargetLockMode()
    {
        var result = false;
        // Lock and unlock both map to the same toggle signal.
        var inputSwitchLocTarget = _controller.InputLockTarget || _controller.InputUnlockTarget ||
                                   Input.GetKey(KeyCode.Tab);
        // This is rising-edge detection. A button held for three frames yields true, then false,
        // then false.
        if (inputSwitchLocTarget && !_prevManualTargetLockButtonPressed)
        {
            result = true;
        }

        _prevManualTargetLockButtonPressed = inputSwitchLocTarget;
        return result;
    }

    private bool InputNextTarget()
    {
        var result = false;
        // Q and E both trigger next target, on the same rising edge as the lock toggle.
        var inputNextTarget = _controller.InputNextTarget || Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.E);
        if (inputNextTarget && !_prevNextTargetButtonPressed)
        {
            result = true;
        }

        _prevNextTargetButtonPressed = inputNextTarget;
        return result;
    }

    private SwitchedWeaponsInputsEvent ReadSwitchedWeapons()
    {
        var petalsInput = SwitchedWeaponsInputsEvent.None;
        foreach (var weapon in _weapons)
        {
            // Only weapons parented to the local player entity are considered.
            if (weapon.parent.Value != _playerEntity.entityIdentity.value)
            {
                continue;
            }

            // Because of short-circuiting, the key is checked only when no click was reported. '0'
            // plus the slot gives the digit key, so slot 2 maps to the '2' key (Alpha2).
            if (_controller.WeaponsContainer.GetWeaponClickedAndReset(weapon.entityIdentity.value.Value) ||
                Input.GetKeyDown((KeyCode)('0' + weapon.characterSlotNumber.value)))
            {
                // Slot numbers are 1-based bit positions. Slot 1 sets bit 0 (value 1) and slot 3
                // sets bit 2 (value 4), so several slots can be flagged in one frame.
                petalsInput |= (SwitchedWeaponsInputsEvent)(1 << ((int)weapon.characterSlotNumber.value - 1));
            }
        }

        return petalsInput;
    }
}

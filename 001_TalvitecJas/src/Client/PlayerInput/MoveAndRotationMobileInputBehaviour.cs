/*
 * Each frame this runs the mobile input screen controller, then copies its move, look and
 * look-touched values onto the player input event. Cleanup resets the controller through CleanUp.
 */
using Entitas;
using Talvitec.Jas.Client.UI.MobileInputScreen;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Extensions;
using UnityEngine;

namespace Talvitec.Jas.Client.PlayerInput;

public class MoveAndRotationMobileInputBehaviour : IInputService
{
    private readonly GuiControllerMobileInputScreen _controller;

    private readonly IGroup<InputEntity> _inputs;

    public MoveAndRotationMobileInputBehaviour(Contexts contexts, GuiControllerMobileInputScreen controller)
    {
        _controller = controller;
        _inputs = contexts.input.GetGroup(InputMatcher.UpdatePlayerInputEvent);
    }

    public void Execute()
    {
        // The controller runs before the entity check, so its joystick and rotation state advance
        // every frame even when no entity exists.
        _controller.Execute();

        if (_inputs.count == 0)
        {
            return;
        }

        // Fields are written in place on the existing component instead of through a Replace call.
        var inputEvent = _inputs.GetSingleEntity().updatePlayerInputEvent;
        inputEvent.Move = GetMoveInput();
        inputEvent.Look = _controller.RotationInput;
        inputEvent.LookTouched = _controller.RotationTouched;
    }

    public void Cleanup()
    {
        _controller.CleanUp();
    }

    private Vector2 GetMoveInput()
    {
        var joyInput = _controller.JoystickInput;

        // The keyboard axes are used only when the joystick is almost still. For example, a
        // joystick at (0.02, 0.02) has sqrMagnitude 0.0008, which is below 0.001, so Horizontal
        // and Vertical are read instead.
        if (joyInput.sqrMagnitude < 0.001f)
        {
            var horizontal = Input.GetAxis("Horizontal");
            var vertical = Input.GetAxis("Vertical");
            joyInput = new Vector2(horizontal, vertical);
        }

        return joyInput;
    }
}

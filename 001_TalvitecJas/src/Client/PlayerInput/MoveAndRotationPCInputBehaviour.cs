/*
 * Each frame this samples the keyboard movement axes and the mouse delta axes, then writes them as
 * Move and Look onto the single player input event component.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.PlayerInput;

public class MoveAndRotationPCInputBehaviour : IInputService
{
    private readonly IGroup<InputEntity> _inputs;
    
    public MoveAndRotationPCInputBehaviour(Contexts contexts)
    {
        _inputs = contexts.input.GetGroup(InputMatcher.UpdatePlayerInputEvent);
    }

    private Vector2 Move { get; set; }

    private Vector2 Rotation { get; set; }

    public void Execute()
    {
        UpdateMove();
        // Both values are sampled before the entity check, so Move and Rotation always hold this
        // frame's axes.
        UpdateLook();

        if (_inputs.count == 0)
        {
            return;
        }

        // Unlike the mobile version, LookTouched is left as it is.
        var inputEvent = _inputs.GetSingleEntity().updatePlayerInputEvent;
        inputEvent.Move = Move;
        inputEvent.Look = Rotation;
    }

    public void Cleanup()
    {
    }

    private void UpdateMove()
    {
        var horizontal = Input.GetAxis("Horizontal");
        var vertical = Input.GetAxis("Vertical");
        Move = new Vector2(horizontal, vertical);
    }

    private void UpdateLook()
    {
        var x = Input.GetAxis("Mouse X");
        var y = Input.GetAxis("Mouse Y");
        Rotation = new Vector2(x, y);
    }
}

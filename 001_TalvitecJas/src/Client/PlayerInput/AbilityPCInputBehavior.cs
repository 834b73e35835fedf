/*
 * Each frame this turns Space key down and up into an ability input event and replaces it on the
 * single player input entity, if that entity exists.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.PlayerInput;

public class AbilityPCInputBehavior : IInputService
{
    private readonly IGroup<InputEntity> _inputs;

    public AbilityPCInputBehavior(Contexts contexts)
    {
        _inputs = contexts.input.GetGroup(InputMatcher.UpdatePlayerInputEvent);
    }

    private bool AbilityDown => Input.GetKeyDown(KeyCode.Space);
    private bool AbilityUp => Input.GetKeyUp(KeyCode.Space);

    public void Execute()
    {
        if (_inputs.count == 0)
        {
            return;
        }

        _inputs.GetSingleEntity()
            .ReplaceUpdatePlayerAbilityInputEvent(AbilityInputEventExt.FromBoolStates(AbilityDown, AbilityUp, false));
    }

    public void Cleanup()
    {
    }
}

/*
 * Each frame this builds an ability input event and writes it onto the entity that carries
 * UpdatePlayerInputEvent. The event merges the HUD weapon group's ability buttons with the Space
 * key's down and up states and the controller's cancel flag.
 */
using Entitas;
using Talvitec.Jas.Client.UI.HudWeaponGroup;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.PlayerInput;

public class AbilityMobileInputBehavior : IInputService
{
    private readonly GuiControllerHudWeaponGroup _controller;
    private readonly IGroup<InputEntity> _inputs;

    public AbilityMobileInputBehavior(Contexts contexts, GuiControllerHudWeaponGroup controller)
    {
        _controller = controller;
        _inputs = contexts.input.GetGroup(InputMatcher.UpdatePlayerInputEvent);
    }

    public void Execute()
    {
        // This is read before the entity check, so the controller's button property is accessed
        // every frame, even when no entity carries the event.
        var abilityInput = ConsumeAbilityInputEvent();

        if (_inputs.count == 0)
        {
            return;
        }

        // Entitas GetSingleEntity expects exactly one matching entity, so exactly one player input
        // entity must exist at a time.
        _inputs.GetSingleEntity().ReplaceUpdatePlayerAbilityInputEvent(abilityInput);
    }

    public void Cleanup()
    {
    }

    private AbilityInputEvent ConsumeAbilityInputEvent()
    {
        var inputFireDown = Input.GetKeyDown(KeyCode.Space);
        var inputFireUp = Input.GetKeyUp(KeyCode.Space);
        var fromButtons = _controller.AbilitiesController.ConsumeAbilityInputEvent;
        // Space down and up become the same event shape as the buttons. Cancel comes only from the
        // controller.
        return fromButtons.Merge(AbilityInputEventExt.FromBoolStates(inputFireDown, inputFireUp,
            _controller.InputCancelAbility));
    }
}

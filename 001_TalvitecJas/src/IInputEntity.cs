/// <summary>
/// Entity access to one input snapshot: move and view directions as Vector2, then seven bools for
/// trigger, reload, target lock mode switch, next target, previous target, ability 1 and Ai. Add
/// and Replace take all nine in that order.
/// </summary>
public interface IInputEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.InputComponent input { get; }
    bool hasInput { get; }

    void AddInput(UnityEngine.Vector2 newMoveDirection, UnityEngine.Vector2 newViewDirection, bool newTriggerPressed, bool newReloadPressed, bool newSwitchTargetLockModePressed, bool newNextTargetPressed, bool newPreviousTargetPressed, bool newAbility1Pressed, bool newAi);
    void ReplaceInput(UnityEngine.Vector2 newMoveDirection, UnityEngine.Vector2 newViewDirection, bool newTriggerPressed, bool newReloadPressed, bool newSwitchTargetLockModePressed, bool newNextTargetPressed, bool newPreviousTargetPressed, bool newAbility1Pressed, bool newAi);
    void RemoveInput();
}

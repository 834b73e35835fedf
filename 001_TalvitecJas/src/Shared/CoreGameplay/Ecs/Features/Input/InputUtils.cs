/*
 * Extension setters for a client entity's input. Each one writes a single value into the existing
 * Input component. When the entity has no Input yet, it adds one built from InputComponent.None
 * with just that value replaced. Every add path passes all nine values in the same positional
 * order, so changing InputComponent's fields changes AddInput and every call here.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input
{
    public static class InputUtils
    {
        public static void SetInputAi(this ClientEntity entity)
        {
            // An existing component is mutated in place rather than replaced. Entitas raises no
            // replace event for this, so reactive systems watching Input are not triggered.
            if (entity.hasInput)
            {
                entity.input.ai = true;  
            }
            else
            {
                var input = InputComponent.None;

                // Every value comes from None except ai, which is forced to true through the named
                // argument.
                entity.AddInput(
                    input.MoveDirection,
                    input.ViewDirection,
                    input.TriggerPressed,
                    input.ReloadPressed,
                    input.SwitchTargetLockModePressed,
                    input.NextTargetPressed,
                    input.PreviousTargetPressed,
                    input.Ability1Pressed,
                    newAi: true
                );
            }
        }

        public static void SetInputMoveDirection(this ClientEntity entity, Vector2 moveDirection)
        {
            if (entity.hasInput)
            {
                // Only the move direction changes; the other input values keep what the component
                // already holds.
                entity.input.MoveDirection = moveDirection;
            }
            else
            {
                var input = InputComponent.None;

                // The move direction replaces None's, and ai is copied from None, so a new entity
                // starts without AI input.
                entity.AddInput(
                    moveDirection,
                    input.ViewDirection,
                    input.TriggerPressed,
                    input.ReloadPressed,
                    input.SwitchTargetLockModePressed,
                    input.NextTargetPressed,
                    input.PreviousTargetPressed,
                    input.Ability1Pressed,
                    input.ai
                );
            }
        }

        public static void SetInputViewDirection(this ClientEntity entity, Vector2 viewDirection)
        {
            if (entity.hasInput)
            {
                // Only the view direction changes on an existing component.
                entity.input.ViewDirection = viewDirection;
            }
            else
            {
                var input = InputComponent.None;

                // The view direction replaces None's; the other eight values, ai included, come
                // from None.
                entity.AddInput(
                    input.MoveDirection,
                    viewDirection,
                    input.TriggerPressed,
                    input.ReloadPressed,
                    input.SwitchTargetLockModePressed,
                    input.NextTargetPressed,
                    input.PreviousTargetPressed,
                    input.Ability1Pressed,
                    input.ai
                );
            }
        }

        public static void SetInputFire(this ClientEntity entity, bool fire)
        {
            if (entity.hasInput)
            {
                // The fire flag is stored as TriggerPressed.
                entity.input.TriggerPressed = fire;
            }
            else
            {
                var input = InputComponent.None;

                // The third argument is TriggerPressed; it takes fire while the rest come from
                // None.
                entity.AddInput(
                    input.MoveDirection,
                    input.ViewDirection,
                    fire,
                    input.ReloadPressed,
                    input.SwitchTargetLockModePressed,
                    input.NextTargetPressed,
                    input.PreviousTargetPressed,
                    input.Ability1Pressed,
                    input.ai
                );
            }
        }

        public static void SetInputReload(this ClientEntity entity, bool reload)
        {
            if (entity.hasInput)
            {
                // The reload flag is stored as ReloadPressed.
                entity.input.ReloadPressed = reload;
            }
            else
            {
                var input = InputComponent.None;

                // The fourth argument is ReloadPressed; it takes reload while the rest come from
                // None.
                entity.AddInput(
                    input.MoveDirection,
                    input.ViewDirection,
                    input.TriggerPressed,
                    reload,
                    input.SwitchTargetLockModePressed,
                    input.NextTargetPressed,
                    input.PreviousTargetPressed,
                    input.Ability1Pressed,
                    input.ai
                );
            }
        }

        public static void SetInputAbility(this ClientEntity entity, bool ability)
        {
            if (entity.hasInput)
            {
                // The ability flag is stored as Ability1Pressed, the only ability slot these
                // setters touch.
                entity.input.Ability1Pressed = ability;
            }
            else
            {
                var input = InputComponent.None;

                // The eighth argument is Ability1Pressed; it takes ability while the rest, ai
                // included, come from None.
                entity.AddInput(
                    input.MoveDirection,
                    input.ViewDirection,
                    input.TriggerPressed,
                    input.ReloadPressed,
                    input.SwitchTargetLockModePressed,
                    input.NextTargetPressed,
                    input.PreviousTargetPressed,
                    ability,
                    input.ai
                );
            }
        }
    }
}

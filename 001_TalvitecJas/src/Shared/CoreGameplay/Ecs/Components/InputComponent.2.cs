/*
 * Plain data component registered under ComponentIndex.Input. It holds two Vector2 directions and
 * a set of bool press flags, and has no logic, so systems read and write the fields directly.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    [CodeGenerator.Attributes.Component(Index = ComponentIndex.Input)]
    public class InputComponent
    {
        public Vector2 MoveDirection;
        public Vector2 ViewDirection;
        public bool TriggerPressed;
        public bool ReloadPressed;
        public bool SwitchTargetLockModePressed;
        public bool NextTargetPressed;
        public bool PreviousTargetPressed;
        public bool Ability1Pressed;
        public bool Ai;
    }
}

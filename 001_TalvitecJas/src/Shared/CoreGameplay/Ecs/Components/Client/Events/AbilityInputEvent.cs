/*
 * Bit flags for ability input stored in a short, so several can combine in one value; for example,
 * Down | Up is 3.
 */
using System;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events
{
    [Flags]
    public enum AbilityInputEvent : short
    {
        None = 0,
        Down = 1 << 0,
        Up = 1 << 1,
        Cancel = 1 << 2,
    }
}

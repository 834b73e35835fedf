/*
 * Bit flags in a short, one per weapon from 1 to 9, so several switches fit in one value. Weapon9
 * is 1 << 8 = 256 and all nine together are 511, which is within the short's range.
 */
using System;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events
{
    [Flags]
    public enum SwitchedWeaponsInputsEvent : short
    {
        None = 0,
        Weapon1 = 1 << 0,
        Weapon2 = 1 << 1,
        Weapon3 = 1 << 2,
        Weapon4 = 1 << 3,
        Weapon5 = 1 << 4,
        Weapon6 = 1 << 5,
        Weapon7 = 1 << 6,
        Weapon8 = 1 << 7,
        Weapon9 = 1 << 8,
    }
}

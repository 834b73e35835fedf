/*
 * Flag set of damage kinds: zero is Unknown, and the other kinds combine bitwise.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage {
    [Flags]
    public enum DamageKind : uint {
        Unknown = 0,
        Kinetic = 1 << 0,
        Poison = 1 << 1,
    }
}

/*
 * Flag set of physics immunities: None is zero, and the other flags combine.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics {
    [Flags]
    public enum PhysicsImmunityKind {
        None = 0,
        Speed = 1 << 0,
        Travolator = 1 << 1,
    }
}

/*
 * Byte-sized kinds of physics move behaviour, with Unknown as the zero default.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics {
    public enum PhysicsMoveBehaviourKind : byte {
        Unknown,
        Walk,
        FreeFall,
        Jump,
        LeaperAim,
        LeaperJump,
        TransportMode,
        HankPrepare
    }
}

/*
 * Three-way match on a bool, where True and False are distinct bits and Any is zero.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai {
    public enum BoolCase : byte {
        Any = 0,
        True = 1 << 0,
        False = 1 << 1
    }
}

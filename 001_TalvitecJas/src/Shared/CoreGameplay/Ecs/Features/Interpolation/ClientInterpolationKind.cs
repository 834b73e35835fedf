/*
 * Client interpolation modes: start, end, start to end, or shadow.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation {
    public enum ClientInterpolationKind {
        Start,
        End,
        StartToEnd,
        Shadow
    }
}

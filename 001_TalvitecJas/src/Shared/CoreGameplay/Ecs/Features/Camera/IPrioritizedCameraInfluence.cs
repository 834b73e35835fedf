/*
 * A camera influence that also carries an integer priority.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera {
    public interface IPrioritizedCameraInfluence : ICameraInfluence {
        int Priority { get; }
    }
}

/*
 * A camera attribute, identified by its name string.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera {
    public interface IAttribute {
        string Name { get; }
    }
}

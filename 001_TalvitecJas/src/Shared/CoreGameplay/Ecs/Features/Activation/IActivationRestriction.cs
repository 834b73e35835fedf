/*
 * Check that reports whether activation is restricted for a given server entity.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation {
    public interface IActivationRestriction {
        bool IsRestricted(Contexts contexts, ServerEntity entity);
    }
}

/*
 * Factory for camera influences, with or without influence parameters.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera {
    public interface ICameraInfluenceDescription {
        ICameraInfluence CreateInfluence();
        ICameraInfluence CreateInfluence(InfluenceParams data);
    }
}

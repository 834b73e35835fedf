/*
 * Starts a damage-over-time effect from a source entity on a victim entity, using the given
 * settings.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots {
    public interface IDotEffectActivator {
        void ActivateDotEffect(Contexts contexts, CcgEntityId sourceId, CcgEntityId victimId, DotEffectSettings dotEffectSettings);
    }
}

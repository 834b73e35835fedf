/*
 * Server component for a running damage-over-time effect: its source, its victim, and the settings
 * applied on each tick.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots
{
    [Server]
    public class DotEffectComponent : IComponent
    {
        public CcgEntityId sourceId;
        public CcgEntityId victimId;
        public DotEffectSettings settings;
    }
}

/*
 * Server component holding the activator that ServerDotEffectOnDamageTriggerSystem calls to start
 * an effect.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots
{
    [Server]
    public class DotEffectActivatorComponent : IComponent
    {
        public IDotEffectActivator activator;
    }
}

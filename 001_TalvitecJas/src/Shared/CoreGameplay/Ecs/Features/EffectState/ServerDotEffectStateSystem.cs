/*
 * Each frame, folds every DotEffect entity into the shared effect-state entity for its victim and
 * damage kind, so several dots of one kind appear as one state. The Destroy delay and the duration
 * of that state only grow, to the largest value seen.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState
{
    public class ServerDotEffectStateSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _dotEffects;

        public ServerDotEffectStateSystem(Contexts contexts)
        {
            _contexts = contexts;
            _dotEffects = contexts.server.GetGroup(ServerMatcher.DotEffect);
        }

        public void Execute()
        {
            if (_dotEffects.count == 0)
            {
                return;
            }

            foreach (ServerEntity entity in _dotEffects)
            {
                DotEffectComponent dotComp = entity.dotEffect;
                // A dot without a Destroy component contributes a remaining time of 0.
                float timeToDestroy = entity.hasDestroy ? entity.destroy.delay : 0f;
                ServerEntity effectStateEntity = DotEffectStateUtilities.GetOrCreateEffectState(_contexts.server, dotComp.victimId, dotComp.settings.DamageKind, dotComp.settings.Duration, timeToDestroy);
                var destroyComp = effectStateEntity.destroy;
                // Example: a fresh state with a 5-second duration starts with delay 5, and a dot
                // with 2 seconds left keeps it at 5. A second dot with 7 seconds left raises it to
                // 7.
                destroyComp.delay = UnityEngine.Mathf.Max(destroyComp.delay, timeToDestroy);
                var effectStateComp = effectStateEntity.effectState;
                effectStateComp.duration = UnityEngine.Mathf.Max(effectStateComp.duration, dotComp.settings.Duration);
                // Keeps the replicated timeToDestroy in step with the Destroy delay just computed.
                effectStateComp.timeToDestroy = destroyComp.delay;
            }
        }
    }
}

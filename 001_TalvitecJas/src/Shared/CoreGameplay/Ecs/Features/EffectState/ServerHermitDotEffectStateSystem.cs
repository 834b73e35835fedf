/*
 * Builds the poison effect state shown for hermit delayed damage. For each entity with
 * HermitDotDelayedInstantDamage, it gets or creates the victim's Poison state and sets its
 * remaining time from the entity's ProcessDelay. It then stores the scaled total of pending damage
 * and the number of stacks. Unlike ServerDotEffectStateSystem, the Destroy delay here is
 * overwritten rather than maximised.
 */
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState
{
    public class ServerHermitDotEffectStateSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _hermitDotEffects;

        public ServerHermitDotEffectStateSystem(Contexts contexts)
        {
            _contexts = contexts;
            _hermitDotEffects = contexts.server.GetGroup(ServerMatcher.HermitDotDelayedInstantDamage);
        }

        public void Execute()
        {
            if (_hermitDotEffects.count == 0)
            {
                return;
            }

            HermitDotGlobalSettings globalSettings = _contexts.meta.hermitDotGlobalSettings;
            
            foreach (ServerEntity entity in _hermitDotEffects)
            {
                HermitDotDelayedInstantDamage dotComp = entity.hermitDotDelayedInstantDamage;
                float timeToDestroy = entity.hasProcessDelay ? entity.processDelay.seconds : 0f;
                ServerEntity effectStateEntity = DotEffectStateUtilities.GetOrCreateEffectState(_contexts.server, dotComp.victimId, DamageKind.Poison, globalSettings.instantDamageDelaySeconds.value, timeToDestroy);
                DestroyComponent destroyComp = effectStateEntity.destroy;
                destroyComp.delay = timeToDestroy;
                var effectStateComp = effectStateEntity.effectState;
                int count = dotComp.deferredDamage.Count;
                // The coefficient is chosen by stack count: one pending hit uses the first list
                // entry, three hits use the third.
                float stackCoefficient = globalSettings.instantDamageCoefficients.list[count - 1];
                // Example: pending amounts 10, 20 and 30 with a third coefficient of 1.5 give 15 +
                // 30 + 45 = 90. The uint cast below drops any fraction, so 12.5 would become 12.
                float sum = dotComp.deferredDamage.Sum(d => d.Amount * stackCoefficient);
                effectStateComp.damageAmount = (uint)sum;
                effectStateComp.stackAmount = (uint)count;
                effectStateComp.timeToDestroy = timeToDestroy;
            }
        }
    }
}

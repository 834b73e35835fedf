/*
 * Consumes every client hit entity each frame. Hits with a target are registered with
 * ShootingManager against the local player's current shoot frame and the hit's server shoot frame.
 * Every hit entity is then destroyed, whether it had a target or not.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits
{
    public class HitProcessAndDestroyClientSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _hits;
        private readonly List<ClientEntity> _hitsIterator;

        public HitProcessAndDestroyClientSystem(Contexts contexts)
        {
            _contexts = contexts;
            _hits = _contexts.client.GetGroup(ClientMatcher.Hit);
            _hitsIterator = new List<ClientEntity>();
        }

        public void Execute()
        {
            if (_hits.count == 0)
            {
                return;
            }

            var clientShootFrame = ShootingManager.GetLocalPlayerShootBeholderFrame(_contexts);
            // Entities are destroyed inside this loop, which removes them from the group. The loop
            // therefore goes through IterateOver with the reusable _hitsIterator list instead of
            // the group's own enumerator.
            foreach (var entity in _hits.IterateOver(_hitsIterator, true))
            {
                var hit = entity.hit;

                RegisterHit(hit, clientShootFrame);

                DestroyHitEntity(entity, hit);
            }
        }

        private static void DestroyHitEntity(ClientEntity entity, HitComponent hit)
        {
            // Entitas pools component instances, so clearing the visual keeps the pooled component
            // from holding on to the GameObject.
            hit.visual = Maybe<HitVisual>.None;
            entity.Destroy();
        }

        private void RegisterHit(HitComponent hit, uint clientShootFrame)
        {
            // Hits without a target register nothing. The uint damage is cast to int for
            // ShootingManager.
            if (hit.targetId.TryGet(out var victimId))
            {
                ShootingManager.RegisterHitToVictim(
                    _contexts,
                    clientShootFrame,
                    hit.serverShootFrame,
                    hit.sourceId,
                    victimId,
                    (int) hit.damage
                );
            }
        }
    }
}

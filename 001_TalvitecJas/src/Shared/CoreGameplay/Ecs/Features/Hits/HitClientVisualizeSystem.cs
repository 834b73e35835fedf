/*
 * Picks one visual for each client hit entity every frame, in falling priority. First comes the
 * target's own hit visualizer when it reports that it absorbs the projectile. Next is the shooting
 * weapon's Hit particle effect, and last the hit's own optional VFX request. Hit entities are only
 * read here; HitProcessAndDestroyClientSystem is the one that destroys them.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine.AddressableAssets;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits
{
    public class HitClientVisualizeSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly EffectIdFactory _effectIdFactory;
        private readonly IGroup<ClientEntity> _hits;

        public HitClientVisualizeSystem(
            Contexts contexts, 
            EffectIdFactory effectIdFactory)
        {
            _contexts = contexts;
            _effectIdFactory = effectIdFactory;
            _hits = contexts.client.GetGroup(ClientMatcher.Hit);
        }
        
        public void Execute()
        {
            if (_hits.count == 0)
            {
                return;
            }

            var clientContext = _contexts.client;
            foreach (var entity in _hits)
            {
                var hit = entity.hit;

                var visualizerKind = VisualizeHitOnTarget(hit, clientContext);
                // Only AbsorbsProjectile counts as handled. Any other kind returned by the
                // target's visualizer still lets the weapon effect or the hit VFX play.
                bool visualized = visualizerKind == HitVisualizerKind.AbsorbsProjectile;
                if (!visualized)
                {
                    visualized = TrySpawnEffectAsParticle(hit);                    
                }

                if (visualized)
                {
                    continue;
                }

                // The hit VFX is optional, so a hit with none of the three visuals shows nothing.
                if (hit.visual.TryGet(out var visual))
                {
                    clientContext.CreateEntity().AddVfxRequest(
                        visual.HitVfx,
                        hit.position,
                        hit.normal,
                        visual.HitObject
                    );
                }
            }
        }
        
        private bool TrySpawnEffectAsParticle(HitComponent hit)
        {
            // Requires a source entity whose view controller is a WeaponViewController with a Hit
            // effect reference. Otherwise it returns false so the caller falls back to the hit
            // VFX.
            var sourceEntity = _contexts.client.GetEntityWithEntityIdentity(hit.sourceId);
            if (sourceEntity == null
                || !sourceEntity.hasView
                || !(sourceEntity.view.Controller is WeaponViewController weaponCtrl)
                || !weaponCtrl.TryGetEapSystemFor(WeaponEffect.Hit, out var reference)
            ) {
                return false;
            }
            
            var effectEntity = _contexts.client.CreateEntity();
            // Each effect entity gets a fresh id from the shared factory, placed at the hit point
            // and facing along the hit normal.
            effectEntity.AddEffectId(_effectIdFactory.GetNextId());
            effectEntity.AddEffectAsParticleSpawnRequest(reference, true);
            effectEntity.AddPosition(hit.position);
            effectEntity.AddForward(hit.normal);

            return true;
        }

        private static HitVisualizerKind VisualizeHitOnTarget(HitComponent hit, ClientContext client)
        {
            if (!hit.targetId.TryGet(out var targetId))
            {
                return HitVisualizerKind.None;
            }

            var target = client.GetEntityWithEntityIdentity(targetId);
            if (target == null)
            {
                return HitVisualizerKind.None;
            }

            if (!target.hasHitVisualizer)
            {
                return HitVisualizerKind.None;
            }

            // Only the hit position is passed to the visualizer; the other two arguments are zero.
            var viewData = new HitViewData(hit.position, UnityEngine.Vector3.zero, 0);
            return target.hitVisualizer.visualizer.Visualize(viewData);
        }
    }
}

/*
 * Starts loading particle effect systems for a weapon as soon as its entity gains a view. When the
 * View component is added, the collector gathers the entity. For each collected entity whose view
 * controller is a WeaponViewController, the system walks every weapon effect in
 * WeaponEffectHelper.All. Each effect the controller has an asset reference for is handed to the
 * factory to start loading.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles;
using UnityEngine.AddressableAssets;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles
{
    public sealed class ClientEffectsAsParticlesPreloaderSystem : ReactiveSystem<ClientEntity>
    {
        private readonly EffectControllersFactory _factory;

        public ClientEffectsAsParticlesPreloaderSystem(
            Contexts contexts,
            EffectControllersFactory factory
        ) : base(contexts.client)
        {
            _factory = factory;
        }

        protected override ICollector<ClientEntity> GetTrigger(IContext<ClientEntity> context)
        {
            return context.CreateCollector(ClientMatcher.View.Added());
        }

        protected override bool Filter(ClientEntity entity)
        {
            // Re-checked here because the view can be removed or replaced between collection and
            // Execute.
            return entity.hasView && entity.view.Controller is WeaponViewController;
        }

        protected override void Execute(List<ClientEntity> entities)
        {
            foreach (var entity in entities)
            {
                var viewController = entity.view.Controller as WeaponViewController;

                foreach (var weaponEffect in WeaponEffectHelper.All)
                {
                    if (viewController.TryGetEapSystemFor(weaponEffect, out AssetReferenceGameObject reference))
                    {
                        _factory.StartSystemLoading(reference);
                    }
                }
            }
        }
    }
}

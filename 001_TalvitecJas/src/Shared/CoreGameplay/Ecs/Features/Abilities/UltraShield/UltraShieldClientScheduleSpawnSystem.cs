/*
 * Reacts to server entities gaining the Ability component. For each one that is also an ultra
 * shield, it creates a client request entity naming its identity, which
 * UltraShieldClientSpawnSystem later consumes.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldClientScheduleSpawnSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        public UltraShieldClientScheduleSpawnSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.Ability);
        }

        protected override bool Filter(ServerEntity entity)
        {
            // Collected entities may have lost components before Execute runs, so both are checked
            // again here.
            return entity.hasAbility && entity.hasUltraShieldAbility;
        }

        protected override void Execute(List<ServerEntity> newAbilities)
        {
            foreach (var newAbility in newAbilities)
            {
                var abilityEntity = _contexts.client.CreateEntity();
                abilityEntity.AddUltraShieldClientSpawnRequest(newAbility.entityIdentity.value);
            }
        }
    }
}

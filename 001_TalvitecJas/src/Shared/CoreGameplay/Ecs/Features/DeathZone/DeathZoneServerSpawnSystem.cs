/*
 * Reacts to meta entities that gain a DeathZone component by creating a server entity for each
 * one. That server entity references the meta entity through its metaId and starts with the zone's
 * activeAtStart flag. DeathZoneCommandServerSystem later finds these server entities through that
 * reference when it toggles them.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone
{
    public class DeathZoneServerSpawnSystem : ReactiveSystem<MetaEntity>
    {
        private readonly Contexts _contexts;
        
        public DeathZoneServerSpawnSystem(Contexts contexts) : base(contexts.meta)
        {
            _contexts = contexts;
        }
        
        protected override ICollector<MetaEntity> GetTrigger(IContext<MetaEntity> context)
        {
            return context.CreateCollector(MetaMatcher.DeathZone);
        }

        protected override bool Filter(MetaEntity entity)
        {
            return true;
        }

        protected override void Execute(List<MetaEntity> entities)
        {
            foreach (var metaEntity in entities)
            {
                var entity = _contexts.server.CreateEntity();
                entity.AddMetaRef(metaEntity.metaId.value);
                var deathZone = metaEntity.deathZone;
                entity.isActiveDeathZone = deathZone.activeAtStart;
            }
        }
    }
}

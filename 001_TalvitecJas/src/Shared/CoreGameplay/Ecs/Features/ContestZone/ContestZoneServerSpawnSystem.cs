/*
 * Creates the one server-side contest zone entity once the meta settings exist. Execute returns
 * early if a zone state is already present or the settings are missing, so repeated calls create
 * at most one entity. The entity gets a meta reference to the settings entity, a fresh identity, a
 * default state and zeroed scores. Its identity, state and score are all set up for replication.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
    public class ContestZoneServerSpawnSystem : ISpawnRootSystem
    {
        private readonly Contexts _contexts;
        private readonly IEntityIdentityFactory _identityFactory;

        public ContestZoneServerSpawnSystem(Contexts contexts, IEntityIdentityFactory identityFactory)
        {
            _contexts = contexts;
            _identityFactory = identityFactory;
        }

        public void Execute()
        {
            // This guard keeps the system idempotent: once the zone state exists, nothing more is
            // spawned.
            if (_contexts.server.hasContestZoneState || !_contexts.meta.hasContestZoneSettings)
            {
                return;
            }

            InitContestZoneState();
        }

        private void InitContestZoneState()
        {
            var zoneEntity = _contexts.server.CreateEntity();
            // Links the zone entity to the meta entity holding ContestZoneSettingsComponent
            // through that entity's meta id.
            zoneEntity.AddMetaRef(_contexts.meta.contestZoneSettingsEntity.metaId.value);
            zoneEntity.AddEntityIdentity(_identityFactory.Next());
            zoneEntity.GetOrAdd<ContestZoneStateComponent>();
            // Reset fills zero entries for both teams, so the score indexers and replication have
            // every key from the start.
            zoneEntity.GetOrAdd<ContestZoneScoreComponent>().ResetScore();
            zoneEntity.AddReplication<EntityIdentityComponent>();
            zoneEntity.AddReplication<ContestZoneStateComponent>();
            zoneEntity.AddReplication<ContestZoneScoreComponent>();
        }
        
    }
}

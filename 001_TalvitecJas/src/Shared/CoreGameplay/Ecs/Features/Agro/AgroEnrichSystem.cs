/*
 * When an entity spawns from meta that has an agro description, copies that description onto the
 * entity and gives it an AgroSelfComponent reset to zero, replicated privately.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public class AgroEnrichSystem : ISpawnEnrichSystem
  {
    public void EnrichEntity(Contexts contexts, MetaEntity meta, ServerEntity entity)
    {
      if (!meta.hasAgroDescription)
      {
        return;
      }

      meta.agroDescription.CopyTo(entity);
      entity.GetOrAdd<AgroSelfComponent>().amount.value = 0;
      entity.AddReplication<AgroSelfComponent>(ReplicationKind.Private);
    }
  }
}

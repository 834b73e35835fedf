/*
 * A component with no data, declared for the Client, Server and Meta contexts. Reading, writing
 * and copying are empty, so replication only conveys whether an ability has this marker.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
  {
  [Client, Server, Meta]
  public class ClientOnlyAbilityComponent : ReplicationImmutableComponentBase<ClientOnlyAbilityComponent>
    {
    public override void ReadFrom(IDataReader reader)
      {
      }

    public override void WriteTo(IDataWriter writer)
      {
      }

    public override void CopyTo(ClientOnlyAbilityComponent component)
      {
      }
    }
  }

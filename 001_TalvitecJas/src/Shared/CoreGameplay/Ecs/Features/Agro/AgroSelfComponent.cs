/*
 * Replicated integer agro amount held on the entity itself.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  [Server]
  public class AgroSelfComponent : AutoReplicationBase
  {
    public IntField amount;

    public AgroSelfComponent()
    {
      amount = Int();
    }
  }
}

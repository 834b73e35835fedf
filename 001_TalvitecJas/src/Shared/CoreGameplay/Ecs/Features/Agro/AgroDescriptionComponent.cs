/*
 * Meta data holding the agro window size, the window section count and the trigger distance, each
 * as a replicated field created in the constructor.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  [Meta]
  [Server]
  public class AgroDescriptionComponent : AutoReplicationBase
  {
    public FloatField agroWindowSizeSeconds;
    public UintField agroWindowSections;
    public FloatField agroDistance;

    public AgroDescriptionComponent()
    {
      agroWindowSizeSeconds = Float();
      agroWindowSections = Uint();
      agroDistance = Float();
    }
  }
}

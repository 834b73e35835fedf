/*
 * Wires agro into the server pipeline: enrichment at spawn, agro gain on damage, and removal of
 * obsolete agro during cleanup. The last two share one time service.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public static class AgroServerGameModule
  {
    public static void Init(Contexts contexts, ITimeService timeService, ServerGamePipeline pipeline)
    {
      pipeline.AddSpawnSystem(new AgroEnrichSystem());
      pipeline.AddOnDamageSystem(new AgroAddOnDamageServerSystem(contexts, timeService));
      pipeline.AddCleanupSystem(new AgroRemoveObsoleteSeverSystem(contexts, timeService));
    }
  }
}

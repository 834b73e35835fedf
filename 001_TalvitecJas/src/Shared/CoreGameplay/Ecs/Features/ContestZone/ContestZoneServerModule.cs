/*
 * Registers the contest zone server systems on the game pipeline: the spawn system as a spawn
 * system, then the state, counter and cheat-message systems as execute systems. The time service
 * goes only to the counter, and the identity factory goes to the spawn and state systems.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
	public static class ContestZoneServerModule
	{
		public static void Init(Contexts contexts, ServerGamePipeline pipeline, ITimeService timeService, IEntityIdentityFactory identityFactory)
		{
			pipeline.AddSpawnSystem(new ContestZoneServerSpawnSystem(contexts, identityFactory));
			pipeline.AddExecuteSystem(new ContestZoneServerSystem(contexts, identityFactory));

			pipeline.AddExecuteSystem(new ContestZoneCounterSystem(contexts, timeService));
			
			pipeline.AddExecuteSystem(new ContestZoneCheatServerSystem(contexts));
		}
	}
}

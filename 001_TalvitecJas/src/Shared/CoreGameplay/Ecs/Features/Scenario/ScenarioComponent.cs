/*
 * Client-side Entitas component tying an actor id, unique across entities via the primary index,
 * to a scenario executor and a finished flag.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scene;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
	[Client]
	public class ScenarioComponent : IComponent
	{
		[PrimaryEntityIndex] public CcgActorId actorId;
		public IScenarioExecutor executor;
		public bool isFinished;
	}
}

/*
 * Unique empty Input component at lookup index 5, which InputContext exposes as the
 * isTutorialFinishRequest flag.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial {
	[Input]
	[Unique]
	public class TutorialFinishRequestComponent : IComponent
	{
		
	}
}

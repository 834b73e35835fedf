/*
 * Empty Input component at lookup index 4, found through InputMatcher.CheatStartGameInputEvent.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats {
	[Input]
	public class CheatStartGameInputEvent : IComponent { }
}

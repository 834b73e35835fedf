/*
 * Remaining Hank preparing delay, counted down by deltaTime until preparation ends.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	[Client]
	public class HankPreparingStateComponent : IComponent {
		public float delay;
	}
}

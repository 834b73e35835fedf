/*
 * Input component at lookup index 2 wrapping a single PlayerInput value.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events {
	[Input]
	public class UpdatePlayerInputEvent : IComponent {
		public PlayerInput PlayerInput;
	}
}

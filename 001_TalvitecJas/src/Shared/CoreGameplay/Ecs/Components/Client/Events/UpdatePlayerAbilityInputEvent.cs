/*
 * Input component at lookup index 1: an ability type plus whether it is down.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events {
	[Input]
	public class UpdatePlayerAbilityInputEvent : IComponent {
		public AbilityType AbilityType;
		public bool IsDown;
	}
}

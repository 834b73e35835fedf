/*
 * Input component at lookup index 3 whose only data is one PetalsInputType value.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events {
	[Input]
	public class UpdatePlayerPetalsInputEvent : IComponent {
		public PetalsInputType PetalsInputType;
	}
}

/*
 * Empty Input-context component at lookup index 0, carrying no data.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events {
	[Input]
	public class SpawnCharacterFromDropTeamSlotEvent : IComponent { }
}

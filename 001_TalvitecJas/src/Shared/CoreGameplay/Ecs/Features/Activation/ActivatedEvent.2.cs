/*
 * Defines an event component that carries an entity id, plus an extension that raises it by
 * creating a fresh entity in the events context.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
	[Events]
	public class ActivatedEvent : IComponent
	{
		public CcgEntityId entityId;
	}

	public static class ActivatedEventCompanion
	{
		public static void RaiseActivated(this Contexts contexts, CcgEntityId entityId)
		{
			contexts.events.CreateEntity().AddActivatedEvent(entityId);
		}
	}
}

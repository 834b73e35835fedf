/*
 * Per-frame marker holding the reason an entity was deactivated. The cleanup systems remove it.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
	[Client]
	[Server]
	public class DeactivatedInThisFrameComponent : IComponent
	{
		public DeactivationReason reason;
	}
}

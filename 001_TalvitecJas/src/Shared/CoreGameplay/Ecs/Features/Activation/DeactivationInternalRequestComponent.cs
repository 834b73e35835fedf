/*
 * Server-only pending deactivation and its reason. RequestInternalDeactivation adds it and
 * Deactivate removes it.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
	[Server]
	public class DeactivationInternalRequestComponent : IComponent
	{
		public DeactivationReason reason;
	}
}

/*
 * Client-only countdown in seconds for a pending request. RemoveObsoleteRequests subtracts frame
 * time from it and drops the request at zero or below.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
	[Client]
	public class ActivationRequestTimeoutComponent : IComponent
	{
		public float value;
	}
}

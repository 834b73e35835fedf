/*
 * Holds the number of the most recent activation request, on client and server entities.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using UnityEngine;

    [Client]
	[Server]
	public class ActivationRequestsHistoryComponent : IComponent
	{
		public uint lastRequestNumber;
	}
}

/*
 * Previous active value of a server-context ability, used to spot active-to-inactive switches on
 * the client.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using UnityEngine;

    [Server]
	public class LastActiveStateComponent : IComponent
	{
		public bool value;
	}
}

/*
 * Client-only record of the activation and deactivation numbers that have already been turned into
 * per-frame flags.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
	[Client]
	public class ActivationConfirmsComponent : IComponent
	{
		public uint activation;
		public uint deactivation;
	}
}

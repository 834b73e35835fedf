/*
 * Per-frame marker that stores an activation number. The cleanup systems remove it again.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
	[Client]
	[Server]
	public class ActivatedInThisFrameComponent : IComponent
	{
		public uint activationNumber;
	}
}

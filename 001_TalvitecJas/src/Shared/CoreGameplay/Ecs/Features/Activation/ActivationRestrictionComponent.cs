/*
 * Server-only component that holds an IActivationRestriction instance for its entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
	[Server]
	public class ActivationRestrictionComponent : IComponent
	{
		public IActivationRestriction logic;
	}
}

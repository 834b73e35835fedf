/*
 * Empty client-side marker component that carries meaning only by being present on an entity.
 */
using Entitas;
using Vector3 = System.Numerics.Vector3;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight
{
	[Client]
	public class SightAttachedToAimPointComponent : IComponent
	{
	}
}

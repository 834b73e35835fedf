/*
 * Boolean flag component replicated to both sides; the swarm update system clears it after one
 * frame.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
	[Server]
	[Client]
	public class SwarmShootDelayComponent : BoolRIComponentBase<SwarmShootDelayComponent>
	{
	}
}

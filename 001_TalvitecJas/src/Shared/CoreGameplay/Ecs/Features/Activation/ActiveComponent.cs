/*
 * Active flag for client and server entities, built on a generic bool base type from replication.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

	[Client]
	[Server]
	public class ActiveComponent : BoolRIComponentBase<ActiveComponent>
	{
	}
}

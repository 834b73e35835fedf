/*
 * Replicated component naming a spawned drop item's asset; ServerSpawnDropItemSystem sets it, and
 * the client copies it.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
	[Client]
	[Server]
	public class DropItemComponent : AutoReplicationBase
	{
		public StringField assetName;

		public DropItemComponent()
		{
			assetName = String();
		}
	}
}

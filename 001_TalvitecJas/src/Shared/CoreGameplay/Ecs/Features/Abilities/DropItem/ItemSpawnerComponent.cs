/*
 * Replicated spawn settings for one ability. CreateServer fills them from the settings bytes, and
 * EnrichActivationParameters copies them, with a computed position and direction, into the
 * activation parameters.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
	[Client]
	[Server]
	public sealed class ItemSpawnerComponent : AutoReplicationBase
	{
		public StringField assetName;
		public UintField hitPoints;
		public FloatField lifeTime;
		public BoolField canBeAttackedByAlly;
		public FloatField spawnDelay;

		public ItemSpawnerComponent()
		{
			assetName = String();
			hitPoints = Uint();
			lifeTime = Float();
			canBeAttackedByAlly = Bool();
			spawnDelay = Float();
		}
	}
}

/*
 * Carries the parameters of one drop item activation. EnrichActivationParameters fills it on the
 * client from the ItemSpawner settings plus a computed position and direction.
 * ServerSpawnDropItemSystem reads it on the server and counts spawnDelay down in place.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
	[Client]
	[Server]
	public class DropItemAbilityActivationParametersComponent : AutoReplicationBase
	{
		public StringField assetName;
		public UintField hitPoints;
		public FloatField lifeTime;
		public Vector3Field position;
		public Vector3Field direction;
		public BoolField canBeAttackedByAlly;
		public FloatField spawnDelay;

		public DropItemAbilityActivationParametersComponent()
		{
			assetName = String();
			hitPoints = Uint();
			lifeTime = Float();
			position = Vector3();
			direction = Vector3();
			canBeAttackedByAlly = Bool();
			spawnDelay = Float();
		}
	}
}

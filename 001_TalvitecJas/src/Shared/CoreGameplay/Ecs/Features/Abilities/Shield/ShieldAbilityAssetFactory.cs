/*
 * Builds shield ability entities. SerializeForServer packs a settings object into bytes,
 * CreateServer reads those bytes back onto a server entity and registers components for
 * replication, and CreateClient fills a client entity directly from the Unity description. The
 * read order in CreateServer must match the write order in SerializeForServer field for field;
 * Size is neither written nor read. Both create paths set health and max health to HitPoints and
 * derive the regeneration borders the same way.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield
{
	public class ShieldAbilityAssetFactory : IAbilityAssetFactory
	{
		/// <summary>
		/// This serializer is shared by every SerializeForServer call, so each call clears it first
		/// and copies the bytes out before returning.
		/// </summary>
		private static readonly BitBufferSerializer Serializer = new BitBufferSerializer();
		
		public static readonly ShieldAbilityAssetFactory Instance = new ShieldAbilityAssetFactory();

		public void CreateClient(ClientEntity abilityEntity, string assetName, IAbilityDescription abilityDescription)
		{
			// Any other description type leaves the entity untouched.
			if (!(abilityDescription is ShieldAbilityDescription shieldAbilityDescription))
			{
				return;
			}
			
			var shieldAbilitySettings = shieldAbilityDescription.ShieldAbilitySettings;
			
			abilityEntity.AddAsset(assetName);

			abilityEntity.AddHealth(shieldAbilitySettings.HitPoints);
			abilityEntity.AddMaxHealth(shieldAbilitySettings.HitPoints);
			abilityEntity.GetOrAdd<ShieldComponent>().speedFactor.value = shieldAbilitySettings.SpeedFactor;

			if (shieldAbilitySettings.HitPointRegeneration > 0)
			{
				var regeneration = abilityEntity.GetOrAdd<HealthRegeneration.HealthRegenerationComponent>();
				regeneration.health.value = shieldAbilitySettings.HitPointRegeneration;
				regeneration.tickTime.value = 1f;
				
				// The start border is a share of hit points, for example 0.3 × 200 rounds to 60.
				var startBorder = (uint) Mathf.RoundToInt(shieldAbilitySettings.RegenerationStartPercent * shieldAbilitySettings.HitPoints);
				abilityEntity.AddHealthRegenerationStartBorder(startBorder);
			}

			if (shieldAbilitySettings.ActivationAfterRegenerationPercent > 0)
			{
				var activateBorder = (uint) Mathf.RoundToInt(shieldAbilitySettings.ActivationAfterRegenerationPercent * shieldAbilitySettings.HitPoints);
				abilityEntity.AddHealthRegenerationActivateBorder(activateBorder);
				// The activation border starts switched off; ShieldAbilityBehavior refuses use
				// only while this flag is set.
				abilityEntity.isUseHealthRegenerationActivateBorder = false;
			}
			
			abilityEntity.isPhysicalDamageAcceptor = true;
		}

		public void CreateServer(
			ServerContext serverContext,
			ServerEntity abilityEntity,
			ReplicationComponent replication,
			BitBufferSerializer settingsBuffer)
		{
			var speedFactor = settingsBuffer.ReadFloat();
			var hitPoints = settingsBuffer.ReadUInt();
			var hitPointRegeneration = settingsBuffer.ReadUInt();
			var regenerationStartPercent = settingsBuffer.ReadFloat();
			var activationAfterRegenerationPercent = settingsBuffer.ReadFloat();
			var destroyEmpty = settingsBuffer.ReadBool();
			
			abilityEntity.GetOrAdd<ShieldComponent>().
				speedFactor.value = speedFactor;
			// A shield that should not be destroyed when empty is made immortal. Setting an
			// activation border below makes it immortal regardless.
			abilityEntity.isImmortal = !destroyEmpty;
			abilityEntity.AddHealth(hitPoints);
			abilityEntity.AddMaxHealth(hitPoints);
			abilityEntity.AddHealthKind(HealthKind.Energy);

			if (hitPointRegeneration > 0)
			{
				var regeneration = abilityEntity.GetOrAdd<HealthRegeneration.HealthRegenerationComponent>();
				regeneration.health.value = hitPointRegeneration;
				regeneration.tickTime.value = 1f;

				// Each optional regeneration or border component is registered with replication
				// right after it is added.
				replication.Add<HealthRegeneration.HealthRegenerationComponent>();
				
				var startBorder = (uint) Mathf.RoundToInt(regenerationStartPercent * hitPoints);
				abilityEntity.AddHealthRegenerationStartBorder(startBorder);
				replication.Add<HealthRegeneration.HealthRegenerationStartBorderComponent>();
			}

			if (activationAfterRegenerationPercent > 0)
			{
				abilityEntity.isImmortal = true;
				
				// For example, an activation percent of 0.5 with 200 hit points gives a border of
				// 100.
				var activateBorder = (uint) Mathf.RoundToInt(activationAfterRegenerationPercent * hitPoints);
				abilityEntity.AddHealthRegenerationActivateBorder(activateBorder);
				replication.Add<HealthRegeneration.HealthRegenerationActivateBorderComponent>();
			
				abilityEntity.isUseHealthRegenerationActivateBorder = false;
				replication.Add<UseHealthRegenerationActivateBorderComponent>();
			}
		}

		public void SerializeForServer(IAbilitySettings settings, List<byte> buffer)
		{
			if (!(settings is IShieldAbilitySettings shieldAbilitySettings))
			{
				return;
			}

			Serializer.BitBuffer.Clear();

			Serializer.WriteFloat(shieldAbilitySettings.SpeedFactor);
			Serializer.WriteUInt(shieldAbilitySettings.HitPoints);
			Serializer.WriteUInt(shieldAbilitySettings.HitPointRegeneration);
			Serializer.WriteFloat(shieldAbilitySettings.RegenerationStartPercent);
			Serializer.WriteFloat(shieldAbilitySettings.ActivationAfterRegenerationPercent);
			Serializer.WriteBool(shieldAbilitySettings.DestroyEmpty);

			// PrepareByteBuffer returns how many bytes hold the written bits. Only that many are
			// appended, after whatever the caller's list already holds.
			var byteBufferLength = Serializer.PrepareByteBuffer();
			for (int i = 0; i < byteBufferLength; i++)
			{
				buffer.Add(Serializer.ByteBuffer[i]);
			}
		}
	}
}

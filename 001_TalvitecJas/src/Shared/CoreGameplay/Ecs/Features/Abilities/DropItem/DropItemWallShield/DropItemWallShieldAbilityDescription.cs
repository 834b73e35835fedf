/*
 * Describes the wall shield drop item ability from inspector-set fields and wires it to the shared
 * drop item behavior and asset factory. Its settings object is one reusable instance, refilled
 * from the fields on every read. EnrichMetaData serializes those settings through the asset
 * factory into bytes and stores them on a metadata holder entity.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield
{
	public class DropItemWallShieldAbilityDescription : UnityAbilityBase, IAbilitySerializationV2
	{
		[SerializeField] private GameObject model;
		[SerializeField] private uint hitPoints;
		[SerializeField] private float lifeTime;
		[SerializeField] private float forwardDist;
		[SerializeField] private float minForwardDist;
		[SerializeField] private float maxHeight;
		[SerializeField] private float downDist;
		[SerializeField] private bool canBeAttackedByAlly;
		[SerializeField] private float spawnDelay;
		
		/// <summary>
		/// Every read of DropItemWallShieldAbilitySettings, and so of AbilitySettings, returns this
		/// same object with its values overwritten, so a held reference changes on the next read.
		/// </summary>
		private readonly ReusableDropItemWallShieldAbilitySettings _reusable = new ReusableDropItemWallShieldAbilitySettings();

		public override AbilityId AbilityId => Abilities.DropItemWallShield;

		public override IAbilityBehaviour Behaviour => DropItemAbilityBehavior.Instance;

		public override Maybe<IAbilityAssetFactory> AssetFactory =>
			Maybe<IAbilityAssetFactory>.Some(DropItemAbilityAssetFactory.Instance);

		public override IAbilitySettings AbilitySettings => DropItemWallShieldAbilitySettings;

		public override bool IsMountable => true;

		public IDropItemWallShieldAbilitySettings DropItemWallShieldAbilitySettings
		{
			get
			{
				_reusable.HitPoints = hitPoints;
				// The asset name is the model GameObject's name, so model must be assigned before
				// the settings are read.
				_reusable.AssetName = model.name;
				_reusable.LifeTime = lifeTime;
				_reusable.ForwardDist = forwardDist;
				_reusable.MinForwardDist = minForwardDist;
				_reusable.MaxHeight = maxHeight;
				_reusable.DownDist = downDist;
				_reusable.CanBeAttackedByAlly = canBeAttackedByAlly;
				_reusable.SpawnDelay = spawnDelay;
				return _reusable;
			}
		}

		public override Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder)
		{
			List<byte> buffer = new List<byte>();
			// Only the five spawn values reach the buffer; ForwardDist, MinForwardDist and
			// DownDist are read on the client by DropItemAbilityBehavior.
			DropItemAbilityAssetFactory.Instance.SerializeForServer(DropItemWallShieldAbilitySettings, buffer);
			metaDataHolder.AddDropItemWallShieldAbilitySettings(buffer);
			return Maybe<Type>.Some(typeof(DropItemWallShieldAbilitySettingsComponent));
		}
	}

	public class ReusableDropItemWallShieldAbilitySettings : IDropItemWallShieldAbilitySettings
	{
		public uint HitPoints { get; set; }
		public bool CanBeAttackedByAlly { get; set; }
		public float SpawnDelay { get; set; }
		public string AssetName { get; set; }
		public float LifeTime { get; set; }
		public float ForwardDist { get; set; }
		public float MinForwardDist { get; set; }
		public float MaxHeight { get; set; }
		public float DownDist { get; set; }
	}
}

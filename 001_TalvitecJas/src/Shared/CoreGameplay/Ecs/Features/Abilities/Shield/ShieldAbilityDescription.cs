/*
 * Unity-side description of the active shield ability. Its inspector fields feed a reused settings
 * object, which is serialized into a byte list and attached to a metadata entity as
 * ShieldAbilitySettingsComponent for the server to read back.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield
{
	public class ShieldAbilityDescription : UnityAbilityBase, IAbilitySerializationV2
	{
		public float speedFactor = 1f;
		public Vector3 size;
		public uint hitPoints;
		public uint hitPointRegeneration;
		public float regenerationStartPercent;
		public float activationAfterRegenerationPercent;
		public bool destroyEmpty;
		
		/// <summary>
		/// There is one instance per description, and every read of ShieldAbilitySettings
		/// overwrites it, so a caller that keeps the returned object sees later edits.
		/// </summary>
		private readonly ReusableShieldAbilitySettings _reusableShieldAbilitySettings = new ReusableShieldAbilitySettings();
		
		public override AbilityId AbilityId => Abilities.ActiveShield;
		public override IAbilityBehaviour Behaviour => ShieldAbilityBehavior.Instance;
		public override Maybe<IAbilityAssetFactory> AssetFactory => Maybe<IAbilityAssetFactory>.Some(ShieldAbilityAssetFactory.Instance);
		public override IAbilitySettings AbilitySettings => ShieldAbilitySettings;
		public override bool IsMountable => true;

		public IShieldAbilitySettings ShieldAbilitySettings
		{
			get
			{
				_reusableShieldAbilitySettings.SpeedFactor = speedFactor;
				_reusableShieldAbilitySettings.Size = size;
				_reusableShieldAbilitySettings.HitPoints = hitPoints;
				_reusableShieldAbilitySettings.HitPointRegeneration = hitPointRegeneration;
				_reusableShieldAbilitySettings.RegenerationStartPercent = regenerationStartPercent;
				_reusableShieldAbilitySettings.ActivationAfterRegenerationPercent = activationAfterRegenerationPercent;
				_reusableShieldAbilitySettings.DestroyEmpty = destroyEmpty;
				return _reusableShieldAbilitySettings;
			}
		}

		public override Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder)
		{
			var buffer = new List<byte>();
			ShieldAbilityAssetFactory.Instance.SerializeForServer(ShieldAbilitySettings, buffer);
			
			// The list passed here is the one just filled, holding the bytes in
			// SerializeForServer's order.
			metaDataHolder.AddShieldAbilitySettings(buffer);
			return Maybe<Type>.Some(typeof(ShieldAbilitySettingsComponent));
		}

		private void OnValidate()
		{
			// Editor validation stops an activation border and destroy-on-empty from both being
			// set; the server path also forces immortality in that case.
			if (activationAfterRegenerationPercent > 0f)
			{
				destroyEmpty = false;
			}
		}
	}
}

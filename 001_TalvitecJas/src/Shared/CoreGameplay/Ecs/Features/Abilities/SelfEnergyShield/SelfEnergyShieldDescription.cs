/*
 * Unity component whose inspector values describe a passive self energy shield. EnrichMetaData
 * copies them onto the metadata entity's SelfEnergyShieldComponent and returns that component's
 * type.
 */
using System;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield
{
	public class SelfEnergyShieldDescription : MonoBehaviour, IAbilityPassive
	{
		[SerializeField] 
		private uint hitPoints;
		
		[SerializeField] 
		private float disableOnDamageCooldown;
		
		[SerializeField] 
		private float regenerateTickTime;
		
		[SerializeField] 
		private uint regenerateHitPointsPerTick;
		
		public Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder)
		{
			var selfEnergyShield = metaDataHolder.GetOrAdd<SelfEnergyShieldComponent>();

			// The four serialized fields are copied one to one with no range checks, so zero
			// values pass through unchanged.
			selfEnergyShield.hitPoints.value = hitPoints;
			selfEnergyShield.disableOnDamageCooldown.value = disableOnDamageCooldown;
			selfEnergyShield.regenerateTickTime.value = regenerateTickTime;
			selfEnergyShield.regenerateHitPointsPerTick.value = regenerateHitPointsPerTick;
			
			return Maybe<Type>.Some(typeof(SelfEnergyShieldComponent));
		}
	}
}

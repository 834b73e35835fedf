/*
 * Unity-side settings for the swarm ability, copied into an ECS component on the client entity
 * that holds ability metadata. EnrichMetaData writes every serialized field into a
 * SwarmAbilityComponent, adding the component if it is missing, and returns that component's type.
 * The targeting radius is stored squared. SwarmServerCreateSystem later copies this component onto
 * the server ability. SwarmClientInitAbilitySystem and SwarmClientAbilityBehaviour look this
 * MonoBehaviour up in the owner's view to read targetingPivot.
 */
using System;
using Entitas;
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    public class SwarmAbilityDescription : UnityAbilityBase, IAbilitySerializationV2
    {
        [SerializeField] public float activationDelay = 1.0f;
        [SerializeField] public float targetingRadius = 100.0f;
        [SerializeField] public float targetingHeight = 100.0f;
        /// <summary>
        /// Transform used as the swarm mount point; when null, the owner's view transform is used
        /// instead.
        /// </summary>
        [SerializeField] public Transform targetingPivot;
        [SerializeField] public int restoreHealthAbsolute;
        [SerializeField] public float restoreHealthPercent = 2.0f;
        [SerializeField] public float restoreHealthDelay = 2.0f;
        [SerializeField] public float cooldownPerTarget = 5.0f;

        public override AbilityId AbilityId => Abilities.Swarm;

        public override IAbilityBehaviour Behaviour => SwarmClientAbilityBehaviour.Instance;

        public override Maybe<IAbilityAssetFactory> AssetFactory => Maybe<IAbilityAssetFactory>.None;

        public override IAbilitySettings AbilitySettings => DummyAbilitySettings;

        public override Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder)
        {
            // Stored squared so range checks can compare squared distances; a radius of 100
            // becomes 10000.
            var targetingRadiusSqr = targetingRadius * targetingRadius;

            SwarmAbilityComponent component = metaDataHolder.GetOrAdd<SwarmAbilityComponent>();
            component.activationDelay.value = activationDelay;
            component.targetingRadiusSqr.value = targetingRadiusSqr;
            component.targetingHeight.value = targetingHeight;
            component.restoreHealthAbsolute.value = restoreHealthAbsolute;
            component.restoreHealthPercent.value = restoreHealthPercent;
            component.restoreHealthDelay.value = restoreHealthDelay;
            component.cooldownPerTarget.value = cooldownPerTarget;
            return Maybe.Some(typeof(SwarmAbilityComponent));
        }
    }
}

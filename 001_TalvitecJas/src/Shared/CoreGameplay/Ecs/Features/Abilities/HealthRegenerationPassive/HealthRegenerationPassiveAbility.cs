/*
 * Supplies the passive health regeneration values as a Unity component. Three serialized fields
 * hold the tick interval, the hit points restored per tick and the segment count, with defaults of
 * 1, 25 and 5. EnrichMetaData copies them into a HealthRegenerationPassiveAbilityComponent on the
 * holder entity, adding the component if it is missing, and returns that component's type.
 */
using System;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

using SerializeField = UnityEngine.SerializeField;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive
{
    public class HealthRegenerationPassiveAbility : MonoBehaviour, IAbilityPassive
    {
        [SerializeField]
        private float regenerateTickTime = 1f;

        [SerializeField]
        private uint regenerateHitPointsPerTick = 25U;

        [SerializeField]
        private uint regenerationSegments = 5U;

        public Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder)
        {
            var regenPassiveAbility = metaDataHolder.GetOrAdd<HealthRegenerationPassiveAbilityComponent>();
            regenPassiveAbility.regenerationSegments.value = regenerationSegments;
            regenPassiveAbility.regenerateTickTime.value = regenerateTickTime;
            regenPassiveAbility.regenerateHitPointsPerTick.value = regenerateHitPointsPerTick;
            return Maybe<Type>.Some(typeof(HealthRegenerationPassiveAbilityComponent));
        }
    }
}

/*
 * Unity component that describes the ultra shield ability. Its inspector duration and cooldown are
 * read by UltraShieldClientLoadMetaSystem into meta data, and it exposes the shared
 * UltraShieldAbilityBehaviour singleton.
 */
using System;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldAbility : UnityAbilityBase, IAbilityDescription, IAbilitySerializationV2
    {
        public float duration = 5f;
        public float cooldown = 10f;

        public override AbilityId AbilityId => Abilities.UltraShield;
        public override IAbilityBehaviour Behaviour => UltraShieldAbilityBehaviour.Instance;
        /// <summary>
        /// Returning None here means the base class never sets isClientOnlyAbility for this
        /// ability, even though the class implements IAbilitySerializationV2.
        /// </summary>
        public override Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder) => Maybe<Type>.None;
    }
}

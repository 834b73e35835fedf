/*
 * Base MonoBehaviour for ability descriptions attached to prefabs. It supplies the inspector HUD
 * icon and UI description, default empty settings, and no asset factory. It also has a default
 * rule that marks abilities as client-only when they implement IAbilitySerializationV2.
 */
using System;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public abstract class UnityAbilityBase : MonoBehaviour, IAbilityDescription
    {
        /// <summary>
        /// One empty settings object is shared by every ability that does not override
        /// AbilitySettings.
        /// </summary>
        protected static readonly IAbilitySettings DummyAbilitySettings = new ReusableDummyAbilitySettings();
        
        [SerializeField]
        private Sprite battleHudIcon;
        [SerializeField]
        private BaseAbilityUIDescription abilityUiDescription;

        public abstract AbilityId AbilityId { get; }
        public abstract IAbilityBehaviour Behaviour { get; }

        public virtual Maybe<IAbilityAssetFactory> AssetFactory => Maybe<IAbilityAssetFactory>.None;
        public virtual IAbilitySettings AbilitySettings => DummyAbilitySettings;

        public virtual Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder)
        {
            // Only abilities implementing IAbilitySerializationV2 are marked client-only and get
            // ClientOnlyAbilityComponent as the type to add; all others receive None.
            if (!(this is IAbilitySerializationV2))
            {
                return Maybe<Type>.None;
            }

            metaDataHolder.isClientOnlyAbility = true;
            return Maybe<Type>.Some(typeof(ClientOnlyAbilityComponent));
        }

        public Sprite BattleHutIcon => battleHudIcon;
        public IAbilityUIDescription UIDescription => abilityUiDescription;
        public virtual bool IsMountable => false;

        private class ReusableDummyAbilitySettings : IAbilitySettings
        {
        }
    }
}

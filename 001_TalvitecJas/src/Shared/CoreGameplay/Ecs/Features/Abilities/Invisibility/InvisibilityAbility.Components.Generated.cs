/*
 * Defines the replicated invisibility component with its three durations, a helper that sums them,
 * and the Unity description that fills the component from serialized fields. EnrichMetaData writes
 * the three inspector values onto a meta-data holder entity and returns the type of the component
 * it filled.
 */
using Entitas;
using Talvitec.Meta.Engine.Core.Commons;
using MessagePack;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility
{
    [Client]
    [Server]
    public class InvisibilityAbilityComponent : AutoReplicationBase
    {
        public FloatField activationDelay;
        public FloatField firstDuration;
        public FloatField secondDuration;

        /// <summary>
        /// Each field is created through Float() from AutoReplicationBase, so none starts null.
        /// </summary>
        public InvisibilityAbilityComponent()
        {
            activationDelay = Float();
            firstDuration = Float();
            secondDuration = Float();
        }
    }

    public static class InvisibilityAbilityComponentCompanion
    {
        /// <summary>
        /// The whole span from activation to automatic end: 0.5 + 2 + 3 gives 5.5, the value
        /// ServerInvisibilityAbilityOnActivateSystem passes to AddAutoDeactivate.
        /// </summary>
        public static float TimeTillAutoDeactivation(this InvisibilityAbilityComponent invisibilityAbility)
        {
            return invisibilityAbility.activationDelay.value
                 + invisibilityAbility.firstDuration.value
                 + invisibilityAbility.secondDuration.value;
        }
    }

    public class InvisibilityUnityAbilityDescription : UnityAbilityBase, IAbilitySerializationV2
    {
        [UnityEngine.SerializeField]
        private float activationDelay; 
        
        [UnityEngine.SerializeField]
        private float firstDuration; 
        
        [UnityEngine.SerializeField]
        private float secondDuration;

        public override AbilityId AbilityId => Abilities.Invisibility;

        public override IAbilityBehaviour Behaviour => InvisibilityAbilityBehaviour.Instance;

        public override Maybe<IAbilityAssetFactory> AssetFactory => Maybe<IAbilityAssetFactory>.None;

        public override IAbilitySettings AbilitySettings => DummyAbilitySettings;

        public override Maybe<System.Type> EnrichMetaData(ClientEntity metaDataHolder)
        {
            // GetOrAdd means an existing component on the holder is overwritten rather than added
            // twice.
            var invisibilityAbility = metaDataHolder.GetOrAdd<InvisibilityAbilityComponent>();
            invisibilityAbility.activationDelay.value = activationDelay;
            invisibilityAbility.firstDuration.value = firstDuration;
            invisibilityAbility.secondDuration.value = secondDuration;
            return Maybe.Some(typeof(InvisibilityAbilityComponent));
        }
    }
}

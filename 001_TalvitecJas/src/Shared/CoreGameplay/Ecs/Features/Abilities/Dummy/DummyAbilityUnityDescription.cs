/*
 * Describes the dummy ability: it ties the ability id to DummyAbilityBehavior, has no asset
 * factory and returns one reusable settings object of an empty type.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Dummy
{
    public class DummyAbilityUnityDescription : UnityAbilityBase
    {
        private readonly ReusableDummyAbilitySettings _settings = new ReusableDummyAbilitySettings();
        
        public override AbilityId AbilityId => Abilities.Dummy;

        public override IAbilityBehaviour Behaviour => DummyAbilityBehavior.Instance;

        public override Maybe<IAbilityAssetFactory> AssetFactory => Maybe<IAbilityAssetFactory>.None;

        public override IAbilitySettings AbilitySettings => _settings;

        private class ReusableDummyAbilitySettings : IDummyAbilitySettings
        {
        }
    }
}

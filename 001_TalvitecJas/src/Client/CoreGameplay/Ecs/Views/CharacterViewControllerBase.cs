/*
 * Base for character views that report hit points from the inspector and an ability slot list. The
 * abilities stay null until ResourceLoad collects the abilities defined under this transform.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;
using global::Services.ResourcesStorageService;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public abstract class CharacterViewControllerBase : ViewControllerBase,
        ICharacterDescription, 
        IResourceInitializer
    {
        private CharacterAbilitySlot[] _abilities;
        
        public uint hitPoints;

        public uint HitPoints => hitPoints;
        
        public CharacterAbilitySlot[] Abilities => _abilities;

        public void ResourceLoad()
        {
            _abilities = AbilityUnityUtils.CollectDefinedAbilities(transform);
        }
    }
}

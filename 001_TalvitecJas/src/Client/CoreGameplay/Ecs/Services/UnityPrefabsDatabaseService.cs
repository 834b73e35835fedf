/*
 * Looks up character and weapon descriptions by loading their prefabs synchronously from the named
 * resource context and reading the description component on the prefab root. Each lookup passes
 * the load handle back through an out parameter, and the caller hands it back through
 * ReleaseResource. OnDispose has nothing to clean up.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    using Shared.CoreGameplay.Ecs.Features.Character;
    using Shared.CoreGameplay.Ecs.Features.Weapon;
    using Talvitec.Meta.Engine.Core.Engine.Model;
    using global::Services.ResourcesStorageService;
    using Shared.CoreGameplay.Ecs.Services.Database;
    using Shared.Exceptions;
    using UnityEngine;

    public class UnityPrefabsDatabaseService : UnityBaseService, IDatabaseService
    {
        public UnityPrefabsDatabaseService(string resourcesContextName, IResourceContextManager resourceContextManager)
            : base(resourceContextManager, resourcesContextName)
        {

        }

        /// <summary>
        /// The blueprint id's value is the asset name, which MakeCharacterPath turns into a path. A
        /// prefab without an ICharacterDescription throws, and resourceHolder is only assigned on
        /// success.
        /// </summary>
        public ICharacterDescription GetCharacterDescription(BlueprintId characterId, out IResourceHolder resourceHolder)
        {
            string characterName = characterId.Value;
            var go = ResourceContextManager.GetAsset<GameObject>(ResourcesPathUtils.MakeCharacterPath(characterName), ResourcesContextName);
            
            var desc = go.Value.GetComponent<ICharacterDescription>();
            if (desc == null)
            {
                throw new JasException($"Character description not found (character_meta_id={characterId})");
            }

            resourceHolder = go;
            return desc;
        }

        /// <summary>
        /// Same steps as for characters, using the weapons path and IWeaponDescription.
        /// </summary>
        public IWeaponDescription GetWeaponDescription(BlueprintId weaponId, out IResourceHolder resourceHolder)
        {
            var res = ResourceContextManager.GetAsset<GameObject>(ResourcesPathUtils.MakeWeaponsPath(weaponId.Value), ResourcesContextName);
            var desc = res.Value.GetComponent<IWeaponDescription>();
            if (desc == null)
            {
                throw new JasException($"Weapon description not found (character_meta_id={weaponId})");
            }

            resourceHolder = res;
            return desc;
        }

        public void ReleaseResource(IResourceHolder holder)
        {
            ResourceContextManager.ReleaseAssetHolder(holder);
        }

        protected override void OnDispose()
        {
            // do nothing
        }
    }
}

/*
 * Turns weapon prefabs into meta entities. LoadRoots runs only when enabled. It loads every
 * GameObject asset under the weapons label from the named resource context and creates one root
 * entity per prefab that carries an IWeaponDescription. LoadNestedData runs for a root whose
 * prefab carries an IWeaponMetaDataProvider. It creates one child entity per listed weapon, linked
 * to the root by parent id and given a predefined slot and level. Both paths call Prepare on the
 * description before reading its damage, and both take a fresh id from the shared IMetaIdProvider
 * for each entity they create.
 */
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class WeaponLoadMetaDataSystem : IMetaLoadRootsSystem, IMetaLoadSystem, IMetaLoadNestedDataSystem
    {
        private readonly IResourceContextManager _resourceContextManager;
        private readonly string _resourcesContextName;
        /// <summary>
        /// When false, LoadRoots returns at once, so this instance only adds nested data under
        /// roots created elsewhere.
        /// </summary>
        private readonly bool _loadRoots;

        public WeaponLoadMetaDataSystem(IResourceContextManager resourceContextManager, string resourcesContextName,
            bool loadRoots)
        {
            _resourcesContextName = resourcesContextName;
            _resourceContextManager = resourceContextManager;
            _loadRoots = loadRoots;
        }

        public void LoadRoots(Contexts contexts, IMetaIdProvider metaIdProvider)
        {
            if (!_loadRoots)
            {
                return;
            }

            var weaponCategoryLabel = ResourcesGroupDescription.Load().weapons;
            var resourcesRequestHandle =
                _resourceContextManager.GetAssets<GameObject>(weaponCategoryLabel, _resourcesContextName);

            // Sorting by name hands out ids in a stable order, whatever order the resource manager
            // returns. For assets "Rifle" and "Axe", Axe takes the first Next() id.
            foreach (var weapon in resourcesRequestHandle.Value.OrderBy(weapon => weapon.name))
            {
                var description = weapon.GetComponent<IWeaponDescription>();
                // A prefab without a description is skipped before Next() is called, so it uses up
                // no id.
                if (description == null)
                {
                    continue;
                }

                description.Prepare();

                var metaId = metaIdProvider.Next();
                var blueprintId = BlueprintId.ValueOf(weapon.name);
                
                var rootEntity = contexts.meta.CreateEntity();
                rootEntity.AddMetaId(metaId);
                // Every root created in this loop holds the same request handle.
                rootEntity.AddMetaRoot(weapon, resourcesRequestHandle);
                // The multiple-targets value is None when the prefab has no WeaponMultipleTargets
                // component.
                rootEntity.AddWeaponMetaDefinitions(blueprintId, description.Damage.DefaultValue,
                    GetMultipleTargetsAttribute(weapon).DefaultValue);
            }
        }

        public void LoadNestedData(Contexts contexts, IMetaIdProvider metaIdProvider, MetaId rootId,
            MetaEntity rootEntity,
            GameObject rootSource)
        {
            // A root prefab without a provider gets no children.
            var weaponMetaDataProvider = rootSource.GetComponent<IWeaponMetaDataProvider>();
            if (weaponMetaDataProvider == null)
            {
                return;
            }

            var weapons = weaponMetaDataProvider.Weapons;
            for (var index = 0; index < weapons.Length; ++index)
            {
                var weapon = weapons[index];
                // A null entry is skipped, but the index still advances, so slots stay tied to
                // array positions. For weapons [A, null, B], A gets slot 1 and B gets slot 3.
                if (weapon == null)
                {
                    continue;
                }

                var metaId = metaIdProvider.Next();
                var entity = contexts.meta.CreateEntity();
                entity.AddMetaId(metaId);
                entity.AddMetaParentId(rootId);
                // Nested entities hold no request handle, unlike roots.
                entity.AddMetaRoot(weapon, null);

                var description = weapon.GetComponent<IWeaponDescription>();
                description.Prepare();

                entity.AddWeaponMetaDefinitions(BlueprintId.ValueOf(weapon.name), description.Damage.DefaultValue,
                    GetMultipleTargetsAttribute(weapon).DefaultValue);

                var predefinedMetaComponent = entity.GetOrAdd<WeaponPredefinedMetaComponent>();
                // Level is fixed at 1, and the slot is the 1-based array index.
                predefinedMetaComponent.level.value = 1;
                predefinedMetaComponent.slot.value = index + 1;
            }
        }

        /// <summary>
        /// Builds the optional multiple-targets attribute: Some(targetsCount) when the prefab has
        /// WeaponMultipleTargets, None otherwise.
        /// </summary>
        private static Jas.Meta.Model.AttributeValueDefinition<Maybe<int>>
            GetMultipleTargetsAttribute(GameObject weapon)
        {
            var value = weapon.GetComponent<WeaponMultipleTargets>();
            return Jas.Meta.Model.AttributDefinition.IntOpt(Jas.Meta.Model.MetaPredefinedAttributes.Weapon.MultipleTargets,
                value != null ? Maybe<int>.Some(value.targetsCount) : Maybe<int>.None);
        }
    }
}

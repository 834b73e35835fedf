/*
 * Turns damage-over-time settings authored on prefabs into replicated client entities. Initialize
 * loads the character and weapon asset groups in the battle resource context and builds one entity
 * for each prefab that carries a DotEffectOnDamagePrefab. It keeps each request handle until
 * ReleaseResources hands the handles back. Every entity is marked for Init replication.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Features.DotEffects
{
    public class LoadDotEffectsSystem : IInitializeSystem, IReleaseResourcesSystem
    {
        private readonly Contexts _contexts;
        private readonly IResourceContextManager _resourceContextManager;
        private readonly List<IResourcesRequestHandle<GameObject>> _holders = new List<IResourcesRequestHandle<GameObject>>();
        
        public LoadDotEffectsSystem(Contexts contexts, IResourceContextManager resourceContextManager)
        {
            _resourceContextManager = resourceContextManager;
            _contexts = contexts;
        }

        public void Initialize()
        {
            var context = _contexts.client;
            var groupAssets = ResourcesGroupDescription.Load();
            
            var characterAssetsRef = groupAssets.characters;
            
            // Value is read at once, so the assets are used as soon as GetAssets returns. The
            // handle is stored only after every prefab has been processed.
            var characterAssets = _resourceContextManager.GetAssets<GameObject>(characterAssetsRef, "battleResourcesContext");
            foreach (var dotSource in characterAssets.Value)
            {
                LoadUniqueSourceDotTrigger(context, dotSource);
            }
            _holders.Add(characterAssets);
            
            var weaponsAssets = _resourceContextManager.GetAssets<GameObject>(groupAssets.weapons, "battleResourcesContext");
            foreach (var dotSource in weaponsAssets.Value)
            {
                LoadUniqueSourceDotTrigger(context, dotSource);
            }
            _holders.Add(weaponsAssets);
        }

        /// <summary>
        /// This is a lazy iterator: nothing is released until the caller enumerates it. Each handle
        /// is released on its own step, with a null yield after it.
        /// </summary>
        public IEnumerable ReleaseResources()
        {
            foreach (var assetsHolder in _holders)
            {
                _resourceContextManager.ReleaseAssetHolder(assetsHolder);
                yield return null;
            }
        }

        private static void LoadUniqueSourceDotTrigger(ClientContext context, GameObject dotSource)
        {
            var dotTrigger = dotSource.GetComponent<DotEffectOnDamagePrefab>();
            // Prefabs without the component produce no entity.
            if (dotTrigger == null)
            {
                return;
            }

            var dotSourceName = dotSource.name;
            var damageKind = dotTrigger.damageKind;
            var damagePerTick = dotTrigger.damagePerTick;
            var damageTickDuration = dotTrigger.damageTickDuration;
            var dotDuration = dotTrigger.dotDuration;
            
            // Copies four of the authored values; damageTrigger is kept apart, in the trigger
            // description component added below.
            var dotEffectSettings = new DotEffectSettings(
                damageKind,
                damagePerTick,
                damageTickDuration,
                dotDuration);
            var baseEntity = context.CreateEntity();
            
            // Links the entity to its source by the lowercased prefab name; for example, a prefab
            // named "Spider_Boss" gives "spider_boss". ToLowerInvariant gives the same result
            // under any culture.
            baseEntity.AddMetaPartOf(dotSourceName.ToLowerInvariant());
            
            baseEntity.AddDotEffectSettings(dotEffectSettings);
            baseEntity.AddDotEffectOnDamageTriggerDescription(dotTrigger.damageTrigger);
            
            baseEntity.AddReplication<MetaPartOfComponent>(ReplicationKind.Init);
            baseEntity.AddReplication<DotEffectSettingsComponent>(ReplicationKind.Init);
            baseEntity.AddReplication<DotEffectOnDamageTriggerDescriptionComponent>(ReplicationKind.Init);
        }
    }
}

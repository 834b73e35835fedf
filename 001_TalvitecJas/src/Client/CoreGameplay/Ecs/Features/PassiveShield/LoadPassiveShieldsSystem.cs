/*
 * Turns passive shield settings authored on character prefabs into replicated client entities.
 * Initialize loads the character group in the battle resource context and creates one entity for
 * each character that carries PassiveShieldSettings. It keeps the request handle so
 * ReleaseResources can hand it back later.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Features.PassiveShield
{
    public class LoadPassiveShieldsSystem : IInitializeSystem, IReleaseResourcesSystem
    {
        private readonly Contexts _contexts;
        private readonly IResourceContextManager _resourceContextManager;
        private readonly List<IResourcesRequestHandle<GameObject>> _holders = new List<IResourcesRequestHandle<GameObject>>();

        public LoadPassiveShieldsSystem(Contexts contexts, IResourceContextManager resourceContextManager)
        {
            _contexts = contexts;
            _resourceContextManager = resourceContextManager;
        }

        public void Initialize()
        {
            var context = _contexts.client;
            var assetsReference = ResourcesGroupDescription.Load().characters;
            // Value is read immediately; the handle joins _holders only after every character has
            // been processed.
            var assets = _resourceContextManager.GetAssets<GameObject>(assetsReference, "battleResourcesContext");
            foreach (var character in assets.Value)
            {
                LoadPassiveShield(context, character);
            }

            _holders.Add(assets);
        }

        /// <summary>
        /// Releases nothing until it is enumerated; each stored handle is released on its own step,
        /// followed by a null yield.
        /// </summary>
        public IEnumerable ReleaseResources()
        {
            foreach (var assetsHolder in _holders)
            {
                _resourceContextManager.ReleaseAssetHolder(assetsHolder);
                yield return null;
            }
        }

        private static void LoadPassiveShield(ClientContext context, GameObject character)
        {
            var settings = character.GetComponent<PassiveShieldSettings>();
            // Characters without PassiveShieldSettings produce no entity.
            if (settings == null)
            {
                return;
            }

            var characterName = character.name;
            var baseEntity = context.CreateEntity();
            
            // The lowercased prefab name ties the entity to its character, e.g. "Knight" becomes
            // "knight" under any culture.
            baseEntity.AddMetaPartOf(characterName.ToLowerInvariant());

            // These value-type fields are copied once here, so later edits to the prefab component
            // do not change the entity.
            var initialHitPoints = settings.initialHitPoints;
            var maxHitPoints = settings.maxHitPoints;
            var timeWithoutMove = settings.timeWithoutMove;
            var speedThreshold = settings.speedThreshold;

            baseEntity.AddPassiveShieldActivationSettings(initialHitPoints,
                maxHitPoints,
                timeWithoutMove,
                speedThreshold);
            
            baseEntity.AddReplication<MetaPartOfComponent>(ReplicationKind.Init);
            baseEntity.AddReplication<PassiveShieldActivationSettingsComponent>(ReplicationKind.Init);
        }
    }
}

/*
 * Client-side trigger that tells the local player's zone beholder which characters are inside the
 * contest zone's box collider. OnTriggerStay registers a character once and refills its counter on
 * every physics step. The process added in Embed counts every entry down once per tick and
 * unregisters characters whose counter drops below zero or that are gone or dead, since no exit
 * event fires for those. Embed must run before the view is used, and Detach unregisters everything
 * and destroys the process entity.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
    [RequireComponent(typeof(BoxCollider))]
    public class ContestZoneTriggerView : MonoBehaviour, ISceneSubView, IProcessHandler, IHierarchyNodeIdProvider
    {
        /// <summary>
        /// Ticks a character stays registered without a fresh OnTriggerStay: a counter set to 3
        /// goes 2, 1, 0, -1 and is unregistered on the fourth tick without contact.
        /// </summary>
        private const int InitialFrameCount = 3;

        /// <summary>
        /// Countdown per character; a key being present also means the character is already
        /// registered with the beholder.
        /// </summary>
        private readonly Dictionary<CcgEntityId, int> _entitiesInZoneCounters = new Dictionary<CcgEntityId, int>();

        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.ContestZoneTriggerView");

        private Contexts _contexts;
        private ClientEntity _processEntity;
        public static HierarchyId ContestZoneTriggerId => HierarchyId.ValueOf("ContestZoneTrigger");

        public HierarchyId Id => ContestZoneTriggerId;
        private BoxCollider _collider;
        public event HierarchyNodeRemovedEvent OnHierarchyNodeRemoved;

        public Transform Transform => transform;

        public IReadOnlyCollection<HierarchyNodeTag> NodeTags => new[] {HierarchyNodeTag.ContestZoneTrigger};

        /// <summary>
        /// Fetches the BoxCollider once and caches it.
        /// </summary>
        private BoxCollider GetCollider()
        {
            return _collider ?? (_collider = GetComponent<BoxCollider>());
        }

        /// <summary>
        /// TransformVector applies the transform's rotation and scale, so this is the collider size
        /// in world space.
        /// </summary>
        public Vector3 GetSize()
        {
            return transform.TransformVector(GetCollider().size);
        }

        public void Embed(Contexts contexts)
        {
            _contexts = contexts;

            _processEntity = _contexts.client.CreateEntity();
            _processEntity.AddProcess(ProcessName, this);
        }

        public void Detach()
        {
            ClearZone();
            _processEntity.Destroy();
            _processEntity = null;
            _contexts = null;
        }

        /// <summary>
        /// Runs every tick as a process and always returns Continue, so it never ends itself; it
        /// does nothing until a game and a local player with a zone beholder exist.
        /// </summary>
        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            if (!_contexts.server.hasGame || !_contexts.client.hasLocalPlayer)
            {
                return ProcessState.Continue;
            }

            var localPlayer = _contexts.client.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (localPlayer == null || !localPlayer.hasZoneBeholder)
            {
                return ProcessState.Continue;
            }

            RemoveEntitiesThatLeftZone(localPlayer);

            return ProcessState.Continue;
        }

        private void RemoveEntitiesThatLeftZone(ClientEntity localPlayer)
        {
            // Keys are copied to a list because RemoveEntityFromBeholder deletes from the
            // dictionary during the loop.
            foreach (var entityId in _entitiesInZoneCounters.Keys.ToList())
            {
                var entity = _contexts.client.GetEntityWithEntityIdentity(entityId);
                if (entity == null || entity.hasDead)
                {
                    // no OnTrigger(Exit) called when entity destroyed/disabled
                    RemoveEntityFromBeholder(localPlayer, entityId);
                    continue;
                }

                _entitiesInZoneCounters[entityId]--;
                if (_entitiesInZoneCounters[entityId] < 0)
                {
                    RemoveEntityFromBeholder(localPlayer, entityId);
                }
            }
        }

        /// <summary>
        /// On detach, unregisters every tracked character, provided the local player still exists
        /// and has a beholder.
        /// </summary>
        private void ClearZone()
        {
            if (!_contexts.client.hasLocalPlayer)
            {
                return;
            }

            var localPlayer = _contexts.client.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (localPlayer != null && localPlayer.hasZoneBeholder)
            {
                foreach (var entityId in _entitiesInZoneCounters.Keys.ToList())
                {
                    RemoveEntityFromBeholder(localPlayer, entityId);
                }
            }
        }

        /// <summary>
        /// Called for each collider inside the trigger on every physics step. The collider's
        /// parents are searched for a view entity with a character, so a hit on a child collider
        /// counts for its owning character.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (_contexts == null || !_contexts.server.hasGame || !_contexts.client.hasLocalPlayer)
            {
                return;
            }

            var localPlayer = _contexts.client.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (!localPlayer.hasZoneBeholder)
            {
                return;
            }

            var entityView = ClientEntityUtil.FindViewEntityInParent(other.transform, entity => entity.hasCharacter);
            if (entityView == null)
            {
                return;
            }

            AddEntityToBeholder(localPlayer, entityView.entityIdentity.value);
        }

        /// <summary>
        /// Only the first sighting registers with the beholder, under a zone instance id built from
        /// the contest zone state entity's identity; later sightings only refill the counter to
        /// InitialFrameCount.
        /// </summary>
        private void AddEntityToBeholder(ClientEntity localPlayer, CcgEntityId targetId)
        {
            if (!_entitiesInZoneCounters.ContainsKey(targetId))
            {
                var zoneId = ZoneInstanceId.Specific(_contexts.server.contestZoneStateEntity.entityIdentity.value);
                DamageZoneBeholderCompanion.RegisterEntityInZone(localPlayer.zoneBeholder, zoneId, targetId);
            }

            _entitiesInZoneCounters[targetId] = InitialFrameCount;
        }

        /// <summary>
        /// Unregisters with the same zone instance id and drops the counter, so a later
        /// OnTriggerStay registers the character again.
        /// </summary>
        private void RemoveEntityFromBeholder(ClientEntity localPlayer, CcgEntityId targetId)
        {
            var zoneId = ZoneInstanceId.Specific(_contexts.server.contestZoneStateEntity.entityIdentity.value);
            DamageZoneBeholderCompanion.RemoveEntityInZone(localPlayer.zoneBeholder, zoneId, targetId);
            _entitiesInZoneCounters.Remove(targetId);
        }
    }
}

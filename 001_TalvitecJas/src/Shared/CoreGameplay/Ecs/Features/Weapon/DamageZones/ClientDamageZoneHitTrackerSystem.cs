/*
 * Turns hits from locally controlled weapons into damage zones on this client and queues the same
 * zones for the other clients. Each frame it walks every Hit entity and finds the weapon that
 * produced it. The weapon must be an enabled weapon with an asset, and its owning actor must be
 * controlled by the local player. The meta link of the hit's damage trigger is tried first. Only
 * if that creates nothing is the weapon's own asset link tried. Each zone that is actually created
 * also goes to the shared DamageZoneRequestsAggregator, which
 * ClientDamageZoneSendRequestsToServerSystem later flushes to the server.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ClientDamageZoneHitTrackerSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _hits;
        private readonly CcgActorId _localPlayerId;
        private readonly DamageZoneRequestsAggregator _damageZoneRequestsAggregator;

        public ClientDamageZoneHitTrackerSystem(Contexts contexts,
                                                DamageZoneRequestsAggregator damageZoneRequestsAggregator,
                                                CcgActorId localPlayerId)
        {
            _contexts = contexts;
            _damageZoneRequestsAggregator = damageZoneRequestsAggregator;
            _hits = _contexts.client.GetGroup(ClientMatcher.Hit);
            _localPlayerId = localPlayerId;
        }

        public void Execute()
        {
            // Returns early on frames that have no hits.
            if (_hits.count == 0)
                return;

            foreach (ClientEntity hitsEntity in _hits)
            {
                HitComponent hit = hitsEntity.hit;
                ProcessHit(hit);
            }
        }

        private void ProcessHit(HitComponent hit)
        {
            ClientEntity weapon = _contexts.client.GetEntityWithEntityIdentity(hit.sourceId);
            if (weapon == null || !weapon.hasWeapon || !weapon.isEnabled || !weapon.hasAsset)
                return;

            CcgActorId ownerId = weapon.ownerId.Value;
            ServerEntity actorEntity = _contexts.server.GetEntityWithActor(ownerId);
            // Hits from remote players' weapons are skipped here. Their zones arrive through
            // SpawnDamageZoneRPC and are handled by
            // ClientDamageZoneHandleRemoteSpawnRequestSystem.
            if (!actorEntity.ControlledBy(_localPlayerId))
                return;
            
            // The trigger link takes priority. For example, if the trigger's link has no matching
            // asset name in the weapon's group map, this returns false and the weapon's own link
            // is tried next.
            if (CreateDamageZoneFromDamageTrigger(weapon, hit))
                return;

            CreateDamageZoneFromMeta(weapon,
                                     new MetaSourceLink(MetaSourceType.Weapon, weapon.asset.Name),
                                     hit.position);
        }

        private bool CreateDamageZoneFromDamageTrigger(ClientEntity weapon, HitComponent hit)
        {
            // Returns false when the hit has no trigger entity or the trigger carries no meta
            // source link. Either way the caller falls back to the weapon link.
            if (!hit.trigger.TryGet(out ClientEntity damageTrigger) || !damageTrigger.hasMetaSourceLink)
                return false;

            MetaSourceLink metaSourceLink = damageTrigger.metaSourceLink.link;
            return CreateDamageZoneFromMeta(weapon, metaSourceLink, hit.position);
        }

        private bool CreateDamageZoneFromMeta(ClientEntity weapon, MetaSourceLink metaSourceLink, Vector3 position)
        {
            bool created = ClientDamageZoneUtils.CreateDamageZoneFromMeta(_contexts, weapon, metaSourceLink, position);
            // Requests are queued only after the local creation succeeds. Other clients are
            // therefore never asked for a zone this client could not build.
            if (created)
                RequestDamageZoneOnOtherClients(weapon, metaSourceLink, position);
            return created;
        }
        
        private void RequestDamageZoneOnOtherClients(ClientEntity weapon, MetaSourceLink metaSourceLink, Vector3 position)
        {
            _damageZoneRequestsAggregator.RequestDamageZoneOnOtherClients(weapon, metaSourceLink, position);
        }
    }
}

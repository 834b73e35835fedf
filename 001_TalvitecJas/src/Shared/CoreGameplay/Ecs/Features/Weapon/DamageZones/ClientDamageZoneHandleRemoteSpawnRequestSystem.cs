/*
 * Recreates on this client the damage zones that other players' weapons spawned, from a
 * SpawnDamageZoneRPC received over the network. Each request in the message is handled on its own.
 * A request names the parent entity, which must already exist here, and the meta link and position
 * of the zone. Requests whose parent belongs to an actor controlled by the local player are
 * skipped, because ClientDamageZoneHitTrackerSystem already created those zones locally. The
 * actual zone entity is built by ClientDamageZoneUtils.CreateDamageZoneFromMeta.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ClientDamageZoneHandleRemoteSpawnRequestSystem : NetworkMessageHandlerBase<ClientContext, ClientEntity, SpawnDamageZoneRPC>
    {
        private readonly Contexts _contexts;
        private readonly CcgActorId _localPlayerId;
        
        public ClientDamageZoneHandleRemoteSpawnRequestSystem(Contexts contexts, CcgActorId localPlayerId) : base(contexts)
        {
            _contexts = contexts;
            _localPlayerId = localPlayerId;
        }

        protected override void Handle(SpawnDamageZoneRPC message)
        {
            foreach (SpawnDamageZoneRequest request in message.SpawnRequests)
            {
                HandleDamageZoneSpawnRequest(request);
            }
        }

        private void HandleDamageZoneSpawnRequest(SpawnDamageZoneRequest request)
        {
            CcgEntityId zoneParentId = CcgEntityId.ValueOf(request.ZoneParentId);
            ClientEntity zoneParent = _contexts.client.GetEntityWithEntityIdentity(zoneParentId);
            // The parent may not exist on this client, or may already be gone. In that case the
            // request is dropped and is not retried later.
            if (zoneParent == null)
                return;
            
            CcgActorId ownerId = zoneParent.ownerId.Value;
            ServerEntity actorEntity = _contexts.server.GetEntityWithActor(ownerId);
            // Locally controlled weapons get their zones from the hit tracker when the hit
            // happens, so creating them again here would duplicate each zone.
            if (actorEntity.ControlledBy(_localPlayerId))
                return;
            
            // The meta type travels as a number and is cast back to MetaSourceType. The bool
            // result of the creation call is not checked, so a request that matches no group or
            // meta entry is ignored silently.
            MetaSourceLink metaSourceLink = new MetaSourceLink((MetaSourceType)request.ZoneMetaLinkType, request.ZoneMetaLinkName);
            Vector3 position = NetToUnityConverter.ToUnity(request.SpawnPosition);

            ClientDamageZoneUtils.CreateDamageZoneFromMeta(_contexts, zoneParent, metaSourceLink, position);

            // The check is done first so the log string is only built when debug logging is on.
            if (Log.IsDebugEnabled())
                Log.Debug("Create damage zone remotely (" +
                          $"weapon_id={zoneParentId.Value}," +
                          $"meta_source_type={metaSourceLink.SourceType}," +
                          $"meta_source_asset={metaSourceLink.AssetName}," +
                          $"position={position}");
        }
    }
}

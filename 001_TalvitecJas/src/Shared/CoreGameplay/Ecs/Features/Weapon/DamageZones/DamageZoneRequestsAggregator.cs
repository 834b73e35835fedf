/*
 * Collects damage-zone spawn requests in a plain list until a consumer reads them with GetRequests
 * and empties the list with Clean. A request can be added ready-made, or built from a weapon, its
 * zone's meta source link and a world position.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class DamageZoneRequestsAggregator
    {
        private readonly List<SpawnDamageZoneRequest> _requests = new List<SpawnDamageZoneRequest>();

        public int RequestsCount => _requests.Count;

        public IEnumerable<SpawnDamageZoneRequest> GetRequests() => _requests;

        public void AddRequest(SpawnDamageZoneRequest request)
        {
            _requests.Add(request);
        }

        public void RequestDamageZoneOnOtherClients(ClientEntity weapon, MetaSourceLink metaSourceLink,
            Vector3 position)
        {
            // The request comes from the message type's Get factory. It is filled with the
            // weapon's entity id, the link type as a byte, the asset name and the position
            // converted to network form.
            var spawnDamageZoneRequest = SpawnDamageZoneRequest.Get();
            spawnDamageZoneRequest.ZoneParentId = weapon.entityIdentity.value.Value;
            spawnDamageZoneRequest.ZoneMetaLinkType = (byte)metaSourceLink.SourceType;
            spawnDamageZoneRequest.ZoneMetaLinkName = metaSourceLink.AssetName;
            spawnDamageZoneRequest.SpawnPosition = NetToUnityConverter.ToNet(position);

            AddRequest(spawnDamageZoneRequest);
        }
        
        public void Clean() => _requests.Clear();
    }
}

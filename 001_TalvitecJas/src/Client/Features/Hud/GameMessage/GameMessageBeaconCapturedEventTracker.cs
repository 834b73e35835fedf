/*
 * Checks every beacon's owner each call and posts a low-priority HUD message when a beacon passes
 * to the local team or to an enemy. The last seen alignment per beacon id is kept in a dictionary.
 * The first sighting of a beacon only records it, so beacons already owned when first seen produce
 * no message. Nothing is checked until the local player has an entity with a team.
 */
using System.Collections.Generic;
using Entitas;
using static Talvitec.Jas.Client.UI.GuiMap.GameMessages;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public class GameMessageBeaconCapturedEventTracker : IGameMessageEventTracker
    {
        private readonly Dictionary<uint, Union> _beaconStates = new Dictionary<uint, Union>();
        private readonly IGroup<ServerEntity> _beacons;
        private readonly Contexts _contexts;

        public GameMessageBeaconCapturedEventTracker(Contexts contexts)
        {
            _contexts = contexts;
            _beacons = contexts.server.GetGroup(ServerMatcher.BeaconState);
        }

        public void Execute(GuiControllerGameMessagesScreen messagesScreen)
        {
            var localPlayerEntity = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (localPlayerEntity is null) return;
            if (false == localPlayerEntity.hasTeam) return;

            var localPlayerTeam = localPlayerEntity.team.value;
            
            foreach (var entity in _beacons)
            {
                var id = entity.beacon.id;
                var state = entity.beaconState;
                Union union;
                if (state.owner.HasValue)
                {
                    // An owned beacon is Union when its owner equals the local team and Enemy for
                    // any other team; no owner means Neutral.
                    union = state.owner.GetOrElse(Team.None) == localPlayerTeam ? Union.Union : Union.Enemy;
                }
                else
                {
                    union = Union.Neutral;
                }

                if (_beaconStates.TryGetValue(id, out var alignment))
                {
                    // Example: beacon 3 stored as Neutral and now owned by the local team gives a
                    // Union message with the beacon's name. A later change back to Neutral only
                    // updates the stored value, with no message.
                    if (union != alignment)
                    {
                        var beaconName = _contexts.server.GetEntityWithBeacon(id).name.name;
                        if (union == Union.Enemy)
                        {
                            messagesScreen.GameMessages.NotImportantMessages.Add(beaconName, EnemyMessageType1.PathToPrefab);
                        }
                        if (union == Union.Union)
                        {
                            messagesScreen.GameMessages.NotImportantMessages.Add(beaconName, UnionMessageType1.PathToPrefab);
                        }
                        _beaconStates[id] = union;   
                    }
                }
                else
                {
                    _beaconStates.Add(id, union);
                }
            }
        }
    }
}

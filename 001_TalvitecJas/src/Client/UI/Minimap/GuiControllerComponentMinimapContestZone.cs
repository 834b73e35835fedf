/*
 * Binds one contest-zone marker on the minimap to game state. Update first places the marker,
 * passing the trigger node's world position and the minimap manager to the model's SetPosition,
 * then refreshes the model from the server zone entity and the player's team.
 * SetContestZoneMarkerState only toggles the marker's enabled flag.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class GuiControllerComponentMinimapContestZone
        : GuiControllerComponentBase<ModelComponentMinimapContestZone>
    {
        private readonly IMinimapManager _minimapManager;

        public GuiControllerComponentMinimapContestZone(IMinimapManager minimapManager)
        {
            _minimapManager = minimapManager;
        }

        public void Update(ServerEntity serverContestZoneStateEntity,
            IHierarchyNode contestZoneTriggerNode,
            Team playerTeam)
        {
            Model.SetPosition(contestZoneTriggerNode.Transform.position, _minimapManager);
            Model.Update(serverContestZoneStateEntity, playerTeam);
        }

        public void SetContestZoneMarkerState(bool isEnabled)
        {
            Model.IsEnabled.Value.Value = isEnabled;
        }
    }
}

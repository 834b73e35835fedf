/*
 * Shows or hides the minimap's contest zone marker each frame. The marker is hidden while the
 * server has no contest zone state. Otherwise it reads the local player's team and finds the zone
 * trigger node once, caching it. It then shows the marker and hands the zone state, node and team
 * to the screen.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapSyncContestZoneProcessor : BaseMinimapEntityProcessor
    {
        private static readonly ILog Log = LogManager.CreateLog<MinimapSyncContestZoneProcessor>();
        
        private readonly HierarchyLocator _hierarchyLocator;
        /// <summary>
        /// Null until the first successful lookup. A failed lookup logs an error and is retried on
        /// the next frame.
        /// </summary>
        private IHierarchyNode _contestZoneTriggerNode;
        
        public MinimapSyncContestZoneProcessor(
            Contexts contexts, 
            GuiControllerMinimapScreen screen,
            HierarchyLocator hierarchyLocator) : base(contexts, screen)
        {
            _hierarchyLocator = hierarchyLocator;
        }

        public override void Execute()
        {
            if (!Contexts.server.hasContestZoneState)
            {
                Screen.SetContestZoneMarkerState(false);
                return;
            }
            
            var localPlayerServerEntity = Contexts.server.GetEntityWithActor(Contexts.client.localPlayer.Id);
            // Without a team the method returns early, leaving the marker visibility as it was on
            // the previous frame.
            if (!localPlayerServerEntity.hasTeam)
                return;
            var playerTeam = localPlayerServerEntity.team.value;
            
            if (_contestZoneTriggerNode == null)
            {
                if (!_hierarchyLocator.FindNode(ContestZoneTriggerView.ContestZoneTriggerId, HierarchyNodeTag.ContestZoneTrigger, out _contestZoneTriggerNode))
                {
                    Log.Error("Scene should contain ContestZoneTrigger");
                    return;
                }
            }
            
            Screen.SetContestZoneMarkerState(true);
            Screen.UpdateContestZone(Contexts.server.contestZoneStateEntity, _contestZoneTriggerNode, playerTeam);
        }
    }
}

/*
 * Helpers for the beacon rush mode. One adds win points to team A or B in the round state on the
 * server game entity, capped at the settings' win points. The other finds the mode's settings on
 * the client context.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons
{
    public static class BeaconsUtils
    {
        public static void AddBeaconRushWinPoints(this Contexts             contexts, 
                                                  Team                      team, 
                                                  float                     pointsAmount, 
                                                  BeaconRushGameSettingsComponent settings = null)
        {
            // Callers without settings at hand get them looked up here and checked with
            // Ensure.NotNull.
            if (settings == null)
            {
                settings = Ensure.NotNull(GetBeaconRushGameSettings(contexts), nameof(BeaconRushGameSettingsComponent));
            }
            
            BeaconRushGameStateComponent roundState = contexts.server.gameEntity.beaconRushGameState;

            // The cap holds a team at winPoints, so at 98 of 100, adding 5 gives 100. Teams other
            // than A and B are ignored.
            if (team == Team.A)
            {
                roundState.teamAPoints = Mathf.Min(roundState.teamAPoints + pointsAmount, settings.winPoints);
            }
            else if (team == Team.B)
            {
                roundState.teamBPoints = Mathf.Min(roundState.teamBPoints + pointsAmount, settings.winPoints);
            }
        }

        public static BeaconRushGameSettingsComponent GetBeaconRushGameSettings(Contexts contexts)
        {
            var settingsGroup = contexts.client.GetGroup(ClientMatcher.BeaconRushGameSettings);
            // Returns the first settings entity found, or null when the group is empty.
            foreach (var settingsEntity in settingsGroup)
            {
                return settingsEntity.beaconRushGameSettings;
            }

            return null;
        }
    }
}

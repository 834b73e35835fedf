/*
 * Decides whether the application starts in the core tutorial and, if so, fills the static
 * GameRoomInfo for a local single-player tutorial room. It returns false without touching
 * GameRoomInfo when the tutorial is already complete or the skip setting is on. The caller picks
 * the scene to load from the result.
 */
using System;
using Talvitec.Jas.Client.Applications.Managers;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Tutorial;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.SceneManagement
{
    public static class TutorialStartService
    {
        public static bool TryStart(IPlayerManagerHighLevel playerManager,
            IManagerPlayerSettings settings,
            ICoreTutorialController tutorialController)
        {
            if (tutorialController.IsCoreTutorialCompleted())
            {
                return false;
            }

            if (GameSettings.Instance.SkipTutor)
            {
                // With SkipTutor on, the tutorial is marked as completed, so later launches return
                // at the first check even if the setting changes.
                tutorialController.MarkCoreTutorialAsCompleted();
                return false;
            }

            GameEnvironment settingsGameEnvironment = GameSettings.Instance.GetCurrentEnvironment();
            var versioned = playerManager.PlayerState.Config;
            var jasGameConfig = versioned.Value;
            TutorialSettings tutorialSettings = jasGameConfig.Tutorial;
            // The drop team comes from the config entry named by the tutorial settings, so that
            // name has to exist among the predefined teams.
            PredefinedDropTeam predefinedDropTeam = jasGameConfig.PredefinedDropTeams[tutorialSettings.DropTeamName];
            
            GameRoomInfo.RoomId = "TutorialRoom";
            GameRoomInfo.PlayerName = settings.NickName;
            GameRoomInfo.LocalNetworkSimulation = SimulationKind.WithoutGeneratedBots;
            GameRoomInfo.SetDefaultPcControls();
            GameRoomInfo.TrackPerformance = settingsGameEnvironment.PerformanceSettings;
            GameRoomInfo.GameMode = GameMode.Tutorial;
            // WorkingApplicationState loads the same literal scene name when this method returns
            // true, so the two must change together.
            GameRoomInfo.SceneName = "BastionTutorial";
            GameRoomInfo.DropTeam = StartDropTeam.Create(predefinedDropTeam.DropTeam, predefinedDropTeam.Faction);
            // A minimum and maximum of one player with a zero wait time start the room with the
            // local player alone.
            GameRoomInfo.MinPlayersCount = Maybe.Some(1);
            GameRoomInfo.MaxPlayersCount = Maybe.Some(1);
            GameRoomInfo.WaitPlayersTime = Maybe.Some(TimeSpan.Zero);
            return true;
        }
    }
}

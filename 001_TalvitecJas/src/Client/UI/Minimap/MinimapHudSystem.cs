/*
 * Drives the minimap HUD for the locally controlled character. Each frame, Execute checks whether
 * any client entity has the controlled-character role and compares that with the previous frame:
 * it opens a corner minimap when one appears and closes every minimap when none remains. While
 * active, it runs one list of entity processors per open screen, each bound to that screen. It
 * switches between the corner and full-screen views on the M key or a click on the map, and a
 * full-screen map being hidden is destroyed only after it reports that hiding completed. TearDown
 * and MatchComplete close both screens, and TearDown also drops the event subscriptions.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.ExampleImplementation;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Interfaces;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
    {
        private readonly Contexts _contexts;
        /// <summary>
        /// Non-empty exactly while some client entity has the controlled-character role; its count
        /// decides whether the HUD is shown.
        /// </summary>
        private readonly IGroup<ClientEntity> _controlledRole;
        private readonly IGuiManager _guiManager;
        private readonly CcgActorId _playerId;
        private readonly IMinimapManager _minimapManager;
        private readonly HierarchyLocator _hierarchyLocator;
        /// <summary>
        /// Processors bound to the corner screen; rebuilt when that screen is created and emptied
        /// when it closes, so Execute only drives a screen that is open.
        /// </summary>
        private readonly List<IMinimapEntityProcessor> _cornerMinimapEntityProcessors = new List<IMinimapEntityProcessor>();
        private readonly List<IMinimapEntityProcessor> _fullScreenMinimapEntityProcessors = new List<IMinimapEntityProcessor>();
        /// <summary>
        /// Collects the event subscriptions made here so TearDown can drop whatever is still
        /// attached in one call.
        /// </summary>
        private readonly SubscribeAggregator _subscriber = new SubscribeAggregator();
        /// <summary>
        /// Fixed centre set on the full-screen map when it is created; unlike the corner list, the
        /// full-screen processor list has no
        /// MinimapSyncMinimapCenterPositionOnMyCharacterProcessor.
        /// </summary>
        private readonly Vector2 _fullscreenCenterPosition = new Vector2(2.75f, 26.25f);

        /// <summary>
        /// Role state seen on the previous Execute; screens are opened or closed only when the
        /// current state differs from it.
        /// </summary>
        private bool _isActive;
        /// <summary>
        /// True while the corner view is the one shown, false while the full-screen view is; the M
        /// key reads it to pick the direction of the switch.
        /// </summary>
        private bool _minimapState = true;
        private GuiControllerMinimapScreen _cornerMiniMapScreen;
        private GuiControllerMinimapScreen _fullscreenMiniMap;

        public MinimapHudSystem(Contexts contexts, CcgActorId playerId, IGuiManager guiManager, IMinimapManager minimapManager, HierarchyLocator hierarchyLocator)
        {
            _minimapManager = minimapManager;
            _playerId = playerId;
            _contexts = contexts;
            _guiManager = guiManager;
            _controlledRole = contexts.client.GetGroup(ClientMatcher.ControlledCharacterStateRole);
            _hierarchyLocator = hierarchyLocator;
        }

        public void Execute()
        {
            bool current = _controlledRole.count > 0;

            // Acting only on a change means the corner screen is created once each time a
            // controlled character appears, not every frame.
            if (current != _isActive )
            {
                if (current)
                {
                    CreateCornerMinimapScreen();
                }
                else
                {
                    // Both screens close when control is lost, because the full-screen map may be
                    // the one open at that moment.
                    CloseCornerScreen();
                    CloseFullScreen();
                }
                _isActive = current;
            }
            
            if ( _isActive)
            {
                // The list for a screen that isn't open is empty, so these loops only update live
                // screens.
                foreach (IMinimapEntityProcessor minimapEntityProcessor in _cornerMinimapEntityProcessors)
                {
                    minimapEntityProcessor.Execute();
                }

                foreach (IMinimapEntityProcessor minimapEntityProcessor in _fullScreenMinimapEntityProcessors)
                {
                    minimapEntityProcessor.Execute();
                }

                // The null check matters after MatchComplete: screens are closed but _isActive
                // stays true, so the key is ignored until the role group empties and fills again.
                if (_cornerMiniMapScreen != null && Input.GetKeyDown(KeyCode.M))
                {
                    // The key uses the same handlers as clicks on the maps: from the corner view
                    // it opens full screen, otherwise it goes back to the corner view.
                    if (_minimapState)
                    {
                        ToFullScreenState(this, GameEventArgs.Empty);
                    }
                    else
                    {
                        ToMinimapState(this, GameEventArgs.Empty);
                    }
                }
            }
        }

        public void TearDown()
        {
            CloseCornerScreen();
            CloseFullScreen();
            // After this, no click or hide-complete handler registered here can call back into
            // this system.
            _subscriber.Unsubscribe();
        }

        /// <summary>
        /// The corner screen must already be assigned, because each processor receives the screen
        /// reference when it is constructed.
        /// </summary>
        void CreateCornerMinimapProcessors()
        {
            // Clearing first ensures no processor bound to an earlier, closed screen survives into
            // the new list.
            ClearCornerMinimapProcessors();
            _cornerMinimapEntityProcessors.Add(new MinimapSyncMinimapCenterPositionOnMyCharacterProcessor(_contexts, _cornerMiniMapScreen, _playerId));
            _cornerMinimapEntityProcessors.Add(new MinimapSyncMyCharacterProcessor(_contexts, _cornerMiniMapScreen, _playerId));
            _cornerMinimapEntityProcessors.Add(new MinimapSyncCharactersProcessor(_contexts, _cornerMiniMapScreen));
            _cornerMinimapEntityProcessors.Add(new MinimapSyncBossProcessor(_contexts, _cornerMiniMapScreen));
            _cornerMinimapEntityProcessors.Add(new MinimapSyncBeaconsProcessor(_contexts, _cornerMiniMapScreen));
            _cornerMinimapEntityProcessors.Add(new MinimapSyncContestZoneProcessor(_contexts, _cornerMiniMapScreen, _hierarchyLocator));
            _cornerMinimapEntityProcessors.Add(new MinimapSyncBlockedAreasProcessor(_contexts, _cornerMiniMapScreen));
        }

        private void ClearCornerMinimapProcessors()
        {
            _cornerMinimapEntityProcessors.Clear();
        }

        private void ClearFullScreenMinimapProcessors()
        {
            _fullScreenMinimapEntityProcessors.Clear();
        }

        void CreateCornerMinimapScreen()
        {
            // The dialog receives the minimap manager through a dictionary keyed by the
            // interface's full type name.
            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Add(typeof(IMinimapManager).ToString(), _minimapManager);

            GuiControllerSimpleParams simpleParams = new GuiControllerSimpleParams(map);
            _cornerMiniMapScreen = _guiManager
                .CreateDialog<GuiControllerMinimapScreen, GuiComponentedView,ModelsComponentContainer>(
                    GuiMap.MiniMapScreen
                    , ShowDialogOptions.DefaultScreenOption
                    , simpleParams
                    , "commonUiResourceContext");
            _cornerMiniMapScreen.Show();
            // A new corner screen always starts as the visible view.
            _minimapState = true;
            CreateCornerMinimapProcessors();

            // A click on the corner map opens the full-screen view; CloseCornerScreen detaches
            // this same handler.
            _subscriber.ListenEvent<GameEventArgs>(_cornerMiniMapScreen.OnClick, ToFullScreenState);
            
            // The map is loaded last, after processors and the click handler are in place, from
            // the game component of the server context.
            _cornerMiniMapScreen.LoadMap(_contexts.server.game.map);
        }

        /// <summary>
        /// Called from ToFullScreenState only when no full-screen map exists; mirrors corner
        /// creation but sets the fixed centre.
        /// </summary>
        void CreateFullScreenMinimap()
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Add(typeof(IMinimapManager).ToString(), _minimapManager);

            GuiControllerSimpleParams simpleParams = new GuiControllerSimpleParams(map);
            _fullscreenMiniMap = _guiManager
                .CreateDialog<GuiControllerMinimapScreen, GuiComponentedView,ModelsComponentContainer>(
                    GuiMap.MiniMapFullScreen
                    , ShowDialogOptions.DefaultScreenOption
                    , simpleParams
                    , "commonUiResourceContext");
            _fullscreenMiniMap.Show();
            
            // Processors left from a previous full-screen map are dropped before new ones bound to
            // this screen are added.
            ClearFullScreenMinimapProcessors();
            _fullscreenMiniMap.SetMinimapCenter(_fullscreenCenterPosition);
            _fullScreenMinimapEntityProcessors.Add(new MinimapSyncMyCharacterProcessor(_contexts, _fullscreenMiniMap, _playerId));
            _fullScreenMinimapEntityProcessors.Add(new MinimapSyncCharactersProcessor(_contexts, _fullscreenMiniMap));
            _fullScreenMinimapEntityProcessors.Add(new MinimapSyncBossProcessor(_contexts, _fullscreenMiniMap));
            _fullScreenMinimapEntityProcessors.Add(new MinimapSyncBeaconsProcessor(_contexts, _fullscreenMiniMap));
            _fullScreenMinimapEntityProcessors.Add(new MinimapSyncContestZoneProcessor(_contexts, _fullscreenMiniMap, _hierarchyLocator));
            _fullScreenMinimapEntityProcessors.Add(new MinimapSyncBlockedAreasProcessor(_contexts, _fullscreenMiniMap));

            // A click on the full-screen map returns to the corner view.
            _subscriber.ListenEvent<GameEventArgs>(_fullscreenMiniMap.OnClick, ToMinimapState);
            
            _fullscreenMiniMap.LoadMap(_contexts.server.game.map);
        }

        void ToMinimapState(object sender, GameEventArgs args)
        {
            // The hide-complete handler is detached and attached again before hiding, so the
            // full-screen map is closed and discarded once its hide finishes.
            _subscriber.UnsubscribeEvent(_fullscreenMiniMap.HideComplete, HandleFullScreenHideComplete);
            _subscriber.ListenEvent(_fullscreenMiniMap.HideComplete, HandleFullScreenHideComplete);
            _fullscreenMiniMap.Hide();
            // The corner screen is shown at once, while the full-screen one may still be hiding.
            _cornerMiniMapScreen.Show();
            _minimapState = true;
        }

        void HandleFullScreenHideComplete(object sender, GameEventArgs args)
        {
            CloseFullScreen();
        }

        void ToFullScreenState(object sender, GameEventArgs args)
        {
            _cornerMiniMapScreen.Hide();
            // If the full-screen map hasn't finished hiding it still exists and is shown again
            // rather than a second one being created.
            if (_fullscreenMiniMap == null)
            {
                CreateFullScreenMinimap();
            }
            else
            {
                _fullscreenMiniMap.Show();
            }
            
            _minimapState = false;
        }

        /// <summary>
        /// With no screen it only clears the processor list, so Execute, TearDown and MatchComplete
        /// can each call it in any order.
        /// </summary>
        private void CloseCornerScreen()
        {
            if (_cornerMiniMapScreen != null)
            {
                _subscriber.UnsubscribeEvent(_cornerMiniMapScreen.OnClick, ToFullScreenState);
                _cornerMiniMapScreen.Close();
                _cornerMiniMapScreen = null;
            }
            ClearCornerMinimapProcessors();
        }

        void CloseFullScreen()
        {
            if (_fullscreenMiniMap != null)
            {
                // Both handlers bound to this screen are detached before it closes, so neither
                // runs against a screen that has been closed and nulled.
                _subscriber.UnsubscribeEvent(_fullscreenMiniMap.HideComplete, HandleFullScreenHideComplete);
                _subscriber.UnsubscribeEvent(_fullscreenMiniMap.OnClick, ToMinimapState);
                _fullscreenMiniMap.Close();
                _fullscreenMiniMap = null;
            }
            
            ClearFullScreenMinimapProcessors();
        }

        /// <summary>
        /// Closes the screens but leaves _isActive unchanged, so Execute won't reopen them while
        /// the controlled role persists.
        /// </summary>
        public void MatchComplete(EndGameResult result)
        {
            CloseCornerScreen();
            CloseFullScreen();
        }
    }
}

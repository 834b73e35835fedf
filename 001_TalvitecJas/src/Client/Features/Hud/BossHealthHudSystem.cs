/*
 * Shows and refreshes the boss health panel each frame. Execute opens the panel on demand, then
 * reads the client isBossHudVisible flag, which BossHudVisibilitySystem sets. When the flag is
 * true, it sends hp bar data, team segment ownerships and the boss name; otherwise it only hides
 * the panel. TearDown and MatchComplete close the panel, and the next Execute creates a new one.
 */
using Entitas;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class BossHealthHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGuiManager _guiManager;
        /// <summary>
        /// Active big turret bosses; the lookup below expects at most one.
        /// </summary>
        private readonly IGroup<ServerEntity> _bosses;
        private readonly IGroup<MetaEntity> _settings;
        private GuiControllerBossHealthHud _guiController;

        public BossHealthHudSystem(Contexts contexts, IGuiManager guiManager)
        {
            _contexts = contexts;
            _guiManager = guiManager;
            _bosses = _contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.BigTurretBoss, ServerMatcher.BossActive));
            _settings = contexts.meta.GetGroup(MetaMatcher.AllOf(MetaMatcher.BossHealthHudSettings));
        }

        public void Execute()
        {
            // The controller is created lazily, and again on the first Execute after Close cleared
            // it.
            if (_guiController == null)
            {
                _guiController = CreateController();
            }

            var bossEntity = FindClosestBoss();

            var isVisible = _contexts.client.isBossHudVisible;
            // The boss entity is read only when the flag is set; BossHudVisibilitySystem sets it
            // only after finding a boss.
            if (isVisible)
            {
                HpBarUiData hpBarUiData = HpBarUiData.BuildFromEntity(_contexts, bossEntity);
                var segmentOwnerships = bossEntity.bossDamageRewardState.teamSegmentOwnership.list;
                var bossName = bossEntity.GetName(_contexts);
                _guiController.UpdateModel(isVisible, hpBarUiData, segmentOwnerships, bossName);
            }
            else
            {
                _guiController.UpdateModel(isVisible);
            }
        }

        public void TearDown()
        {
            Close();
        }

        public void MatchComplete(EndGameResult result)
        {
            Close();
        }

        private GuiControllerBossHealthHud CreateController()
        {
            return _guiManager.CreateDialog<GuiControllerBossHealthHud, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.BossHealthHudPanel, ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");
        }

        private ServerEntity FindClosestBoss()
        {
            // Returns null when no active boss exists; Entitas GetSingleEntity throws if the group
            // holds more than one.
            return _bosses.count == 0 ? null : _bosses.GetSingleEntity();
        }

        private void Close()
        {
            // A second call finds the controller already null and does nothing.
            if (_guiController == null)
                return;
            _guiController.Close();
            _guiController = null;
        }

        private BossHealthHudSettingsComponent GetBossSettings()
        {
            return _settings.GetSingleEntity().bossHealthHudSettings;
        }
    }
}

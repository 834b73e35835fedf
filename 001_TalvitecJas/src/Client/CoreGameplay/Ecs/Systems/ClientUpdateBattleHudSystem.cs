/*
 * Controls the start-game cheat button on the battle HUD. It shows the button only while a game
 * entity allows cheats, the mode is not Tutorial and battle state has not begun. Any other result
 * hides the button and latches _forceStartHidden, after which Execute does nothing.
 */
using Entitas;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.UI.BattleHud;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientUpdateBattleHudSystem: IExecuteSystem
    {
        private readonly IBattleHudService _battleHudService;
        private readonly Contexts _contexts;
        /// <summary>
        /// Once true, it is never reset, so the button cannot reappear for this system instance.
        /// </summary>
        private bool _forceStartHidden;

        public ClientUpdateBattleHudSystem(Contexts contexts, IBattleHudService battleHudService)
        {
            _contexts = contexts;
            _battleHudService = battleHudService;
        }

        public void Execute()
        {
            if (_forceStartHidden)
            {
                return;
            }
            UpdateCheats();
        }

        private void UpdateCheats()
        {
            var game = _contexts.server.gameEntity;
            // A missing game entity, disallowed cheats or Tutorial mode all hide the button
            // permanently. The conditional call tolerates a missing cheats view here.
            if (game == null || !game.isCheatsAllowed || game.game.gameMode == GameMode.Tutorial)
            {
                _battleHudService.GetCheatsView()?.HideStartGameButton();
                _forceStartHidden = true;
                return;
            }
            
            UpdateStartGameCheat();
        }

        private void UpdateStartGameCheat()
        {
            ICheatsView view = _battleHudService.GetCheatsView();
            // The button is shown on every frame before battle state. Entering battle hides it and
            // latches the flag.
            if (GameUtils.IsBattleState(_contexts))
            {
                view.HideStartGameButton();
                _forceStartHidden = true;
            }
            else
            {
                view.ShowStartGameButton();
            }
        }
    }
}

using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.UI.BattleHud;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// The battle HUD as the game systems see it: the cheats panel, the crosshair and the aim
    /// zones of the screen.
    /// </summary>
    public interface IBattleHudService
    {
        void InitWith();

        ICheatsView GetCheatsView();

        ICrosshairUI GetCrosshair();

        IAimZoneResolver GetAimZoneResolver();
    }
}

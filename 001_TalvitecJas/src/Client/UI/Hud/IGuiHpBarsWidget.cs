/*
 * A HUD widget's bars: plain health, energy shield, combined shield and health, and the status
 * effect controller.
 */
namespace Talvitec.Jas.Client.UI.Hud
{
    public interface IGuiHpBarsWidget
    {
        ControllerCommonHpBar CommonHpBar { get; }
        ControllerCommonHpBar EnergyShieldHpBar { get; }
        ControllerHpBarWithShield EnergyShieldAndHpBar { get; }
        GuiControllerStatusEffect StatusEffect { get; }
    }
}

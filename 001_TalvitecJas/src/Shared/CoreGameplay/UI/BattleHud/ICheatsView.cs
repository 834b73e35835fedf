namespace Talvitec.Jas.Shared.CoreGameplay.UI.BattleHud
{
    /// <summary>
    /// The cheats panel of the battle HUD: a start-game button whose presses become input events.
    /// </summary>
    public interface ICheatsView
    {
        void PollEventsTo(InputContext context);

        void ShowStartGameButton();

        void HideStartGameButton();
    }
}

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    /// <summary>
    /// Button states: going to battle solo, a squad member's readiness, or a squad leader waiting
    /// or matchmaking. Member names are part of the ready-button localization keys; see
    /// GuiControllerMainScreen.UpdateBattleButtonState.
    /// </summary>
    public enum BattleButtonState
    {
        SingleGoToBattle,
        SquadMemberIAmNotReady,
        SquadMemberIAmReady,
        SquadLeaderWaitingOthers,
        SquadLeaderStartMatchMaking
    }
}

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// The UI sounds; the sound service maps each to its sound event.
    /// </summary>
    public enum UISoundEventTypes
    {
        GenericButton,
        GenericTabSwitch,
        ToBattleReadyButton,
        SpawnButton,
        EquipButton,
        UpgradeButton,
        AbilityCooldownEnd,
        SquadInviteNotification,
        ZoneOfContestActivation,
        ZoneOfContestWin,
        ZoneOfContestLose,
        LevelUp,
        CurrencyReceived,
        PlayerKill,
    }
}

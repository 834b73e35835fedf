namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game {
    /// <summary>
    /// Values 0 to 2 follow declaration order, so WarmUp is the default.
    /// </summary>
    public enum GameStates {
        WarmUp,
        Battle,
        EndBattle,

        /// <summary>
        /// States the HUD and tutorial systems also check for; no game mode enters them.
        /// </summary>
        None,
        RespawnScreenImmortal
    }
}

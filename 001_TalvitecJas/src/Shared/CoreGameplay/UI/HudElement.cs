namespace Talvitec.Jas.Shared.CoreGameplay.UI
{
    /// <summary>
    /// The parts of the battle HUD that the tutorial shows, hides and points guides at.
    /// </summary>
    public enum HudElement
    {
        CameraControls,
        Movement,
        Weapons,
        Ability,
        BeaconsInfo,
    }
}

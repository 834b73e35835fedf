namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// The music tracks; the sound service maps each to its sound event.
    /// </summary>
    public enum UIMusicTypes
    {
        MainMenu,
    }
}

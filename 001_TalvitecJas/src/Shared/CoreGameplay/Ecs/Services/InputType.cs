namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// The controls a battle is played with: touch controls or mouse and keyboard.
    /// </summary>
    public enum InputType
    {
        Mobile,
        Computer
    }
}

namespace Talvitec.Meta.Engine.Core.Engine.Services
{
    /// <summary>
    /// Gives a new player its first name.
    /// </summary>
    public interface IPlayerNameGenerator
    {
        string GeneratePlayerName();
    }
}

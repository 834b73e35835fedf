namespace Talvitec.Meta.Engine.Core.Auth
{
    /// <summary>
    /// Authorized, PlayerNotFound or AmbiguousPlayers.
    /// </summary>
    public interface IAuthResult
    {
    }
}

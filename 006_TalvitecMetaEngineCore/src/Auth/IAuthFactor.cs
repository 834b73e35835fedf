namespace Talvitec.Meta.Engine.Core.Auth
{
    /// <summary>
    /// A proof of who the player is. Two factors are equal when they are of the same kind and
    /// value.
    /// </summary>
    public interface IAuthFactor
    {
        T Accept<T>(IAuthFactorVisitor<T> visitor);
    }
}

/*
 * One visit per auth factor kind, each giving a T; each factor's Accept picks its overload.
 */
namespace Talvitec.Meta.Engine.Core.Auth
{
    public interface IAuthFactorVisitor<out T>
    {
        T Visit(InternalAuthFactor authFactor);
        T Visit(GoogleAuthFactor authFactor);
        T Visit(GameCenterPlayerIdAuthFactor authFactor);
    }
}

/*
 * Maps each core auth factor to the wire AuthFactor message through the visitor. It copies the
 * factor's value into the one field that matches its kind, so a mixed list can be converted
 * without type checks.
 */
using static Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc;
using Talvitec.Meta.Engine.Core.Auth;

namespace Talvitec.Meta.Engine.Client
{
    public class AuthFactorToRequestConverter : IAuthFactorVisitor<AuthFactor>
    {
        /// <summary>
        /// A single shared instance, since the private constructor allows no others.
        /// </summary>
        public static readonly AuthFactorToRequestConverter Instance = new AuthFactorToRequestConverter();
        
        AuthFactorToRequestConverter()
        {
        }

        public AuthFactor Visit(InternalAuthFactor authFactor)
        {
            return new AuthFactor { InternalToken = authFactor.Value };
        }

        public AuthFactor Visit(GoogleAuthFactor authFactor)
        {
            return new AuthFactor { GoogleToken = authFactor.Value };
        }

        public AuthFactor Visit(GameCenterPlayerIdAuthFactor authFactor)
        {
            return new AuthFactor { GameCenterPlayerId = authFactor.Value };
        }
    }
}

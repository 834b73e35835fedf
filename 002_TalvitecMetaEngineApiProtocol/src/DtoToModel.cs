/*
 * Converts the wire auth factors of the protocol into core-model factors.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Api.Protocol.Auth;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Auth;

namespace Talvitec.Meta.Engine.Api.Protocol
{
    public static class DtoToModel
    {
        /// <summary>
        /// Each wire factor becomes the core factor of the one field that is set in it.
        /// </summary>
        public static AuthFactors ToModel(AuthorizeRpc.AuthFactor[] factors, bool copy = true)
        {
            // Capacity is the input length, since each wire factor gives exactly one model factor.
            var result = new List<IAuthFactor>(factors.Length);
            foreach (var factor in factors)
                result.Add(ToModel(factor));
            // copy is passed to AuthFactors unchanged.
            return new AuthFactors(result, copy);
        }

        private static IAuthFactor ToModel(AuthorizeRpc.AuthFactor factor)
        {
            // The fields are checked in a fixed order, so when several are set the first non-null
            // wins. For example, InternalToken and GoogleToken both set gives an
            // InternalAuthFactor. A factor with none set throws.
            if (factor.InternalToken != null) return new InternalAuthFactor(factor.InternalToken);
            if (factor.GoogleToken != null) return new GoogleAuthFactor(factor.GoogleToken);
            if (factor.GameCenterPlayerId != null) return new GameCenterPlayerIdAuthFactor(factor.GameCenterPlayerId);
            throw new MetaEngineException("Auth factor without a value.");
        }
    }
}

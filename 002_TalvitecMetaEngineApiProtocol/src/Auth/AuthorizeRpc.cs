using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Auth
{
    public static class AuthorizeRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            [Key(0)]
            public AuthFactor[] AuthFactors { get; set; }

            [Key(1)]
            public bool CreateNewProfileIfNotFound { get; set; }
        }

        /// <summary>
        /// Exactly one of the two outcomes is set.
        /// </summary>
        [MessagePackObject]
        public sealed class Response
        {
            [Key(0)]
            public AuthorizedResponse Authorized { get; set; }

            [Key(1)]
            public AmbiguousResponse Ambiguous { get; set; }
        }

        [MessagePackObject]
        public sealed class AuthorizedResponse
        {
            [Key(0)]
            public string PlayerId { get; set; }

            [Key(1)]
            public string AuthToken { get; set; }

            [Key(2)]
            public AuthFactor[] UsedFactors { get; set; }
        }

        /// <summary>
        /// The factors matched more than one player. It carries no fields.
        /// </summary>
        [MessagePackObject]
        public sealed class AmbiguousResponse
        {
        }

        /// <summary>
        /// One factor per object: only the field of its kind is set.
        /// </summary>
        [MessagePackObject]
        public sealed class AuthFactor
        {
            [Key(0)]
            public string InternalToken { get; set; }

            [Key(1)]
            public string GoogleToken { get; set; }

            [Key(2)]
            public string GameCenterPlayerId { get; set; }
        }
    }
}

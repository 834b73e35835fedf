namespace Talvitec.Meta.Engine.Api.Protocol
{
    /// <summary>
    /// HTTP header names of the client API.
    /// </summary>
    public static class Headers
    {
        public const string AuthToken = "X-Auth-Token";
    }
}

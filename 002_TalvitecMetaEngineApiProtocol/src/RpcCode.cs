namespace Talvitec.Meta.Engine.Api.Protocol
{
    /// <summary>
    /// Written on the wire as a little-endian Int16 after the request id and the format byte. A
    /// reply with code -1 carries an Error instead of the response.
    /// </summary>
    public enum RpcCode : short
    {
        Ping = 1,
        Pong = 2,
        PlayerNotification = 3,
        SystemGetDateTime = 4,

        Authorize = 10,
        Bind = 11,

        GetPlayer = 20,
        ExecuteCommand = 21,
        GetTransaction = 22,
        FindTransaction = 23,
        HandleReceipt = 24,
        PlayerGetOnlineStatus = 25,
        PlayerGetPublicProfile = 26,

        GetConfig = 30,
        GetConfigChunk = 31,

        MatchPlayer = 40,
        MatchPlayerService = 41,
        CancelMatching = 42,
        GetGameServers = 43,

        LobbyCreate = 50,
        LobbyJoin = 51,
        LobbyLeave = 52,
        LobbyKick = 53,
        LobbySetData = 54,
        LobbyDeleteData = 55,
        LobbySetMemberData = 56,
        LobbyDeleteMemberData = 57,
        LobbySnapshot = 58,
        LobbyInvitePlayer = 59,
    }
}

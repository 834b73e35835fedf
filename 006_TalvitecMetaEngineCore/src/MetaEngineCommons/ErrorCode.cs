namespace Talvitec.Meta.Engine.Commons
{
    /// <summary>
    /// Error codes sent to clients in error replies (as int). The values are this code's own
    /// choice: they need only agree between a client and a server built from it.
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,

        // Auth
        AuthPlayerNotFound = 100,
        ErrorCodeAuthAmbiguousPlayer = 101,
        ErrorCodeAuthException = 102,

        // Player
        PLAYER_WITH_SAME_NAME_ALREADY_EXIST = 200,
        WAL_MustWait = 201,

        // Lobby
        LobbyNotFound = 300,
        LOBBY_CLOSED = 301,
        LOBBY_MAX_MEMBERS_REACHED = 302,
        MEMBER_IS_NOT_AN_OWNER = 303,
    }
}

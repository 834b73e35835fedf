/*
 * Static, globally writable map and game mode strings, which stay null until something assigns
 * them.
 */
namespace Talvitec.Jas.Client.MatchMaking
{
    public static class MatchMakingServiceCheat
    {
        public static string Map;
        public static string GameMode;
    }
}

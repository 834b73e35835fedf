/*
 * Derives connection state from quality: any non-negative quality value counts as connected and a
 * negative one as disconnected, with IsDisconnected the inverse.
 */
namespace Talvitec.Jas.Client.Features.ConnectionQuality
{
    public static class GameConnectionQualityServiceExtensions
    {
        public static bool IsDisconnected(this IGameConnectionQualityService service)
        {
            return service.IsConnected() == false;
        }

        public static bool IsConnected(this IGameConnectionQualityService service)
        {
            return (int) service.Quality >= 0;
        }
    }
}

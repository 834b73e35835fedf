/*
 * Where a quality setting applies: lobby or battle.
 */
namespace Talvitec.Jas.Client.Settings
{
    public enum GameQualityLocation
    {
        Lobby,
        Battle,
    }
}

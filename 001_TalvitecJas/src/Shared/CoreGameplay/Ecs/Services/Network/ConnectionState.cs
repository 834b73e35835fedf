namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network
{
    /// <summary>
    /// Where a game connection is in its life.
    /// </summary>
    public enum ConnectionState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
    }
}

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    /// <summary>
    /// Who started an operation on the player.
    /// </summary>
    public enum OperationSource
    {
        Client
    }
}

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    /// <summary>
    /// What a config change set does with a named part.
    /// </summary>
    public enum GameConfigPartActionType
    {
        Update,
        Remove
    }
}

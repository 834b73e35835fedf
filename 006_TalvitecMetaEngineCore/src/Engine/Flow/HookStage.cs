namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    /// <summary>
    /// Used as an index by HooksExecutor, so the values run from zero without gaps.
    /// </summary>
    public enum HookStage
    {
        PlayerCreation,
        BeforeOperation,
        AfterOperation
    }
}

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    /// <summary>
    /// Runs at the stage its HookAttribute names.
    /// </summary>
    public interface IHook
    {
        void Handle(Context context);
    }
}

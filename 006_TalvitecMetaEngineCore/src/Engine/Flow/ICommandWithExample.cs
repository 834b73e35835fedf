namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    /// <summary>
    /// A command that can fill itself with sample values.
    /// </summary>
    public interface ICommandWithExample : ICommand
    {
        void FillWithExampleValues();
    }
}

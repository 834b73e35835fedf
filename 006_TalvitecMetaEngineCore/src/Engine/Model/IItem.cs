namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    /// <summary>
    /// An item or its snapshot; Self gives its values for helpers such as GetStackSize.
    /// </summary>
    public interface IItem
    {
        IBundleValueProvider Self { get; }
    }
}

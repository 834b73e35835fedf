namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    /// <summary>
    /// Marks the DTOs that refer to an item by its id.
    /// </summary>
    public interface IItemRefDto
    {
    }
}

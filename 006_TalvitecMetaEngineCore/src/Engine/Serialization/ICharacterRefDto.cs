namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    /// <summary>
    /// Marks the DTOs that refer to a character by its id.
    /// </summary>
    public interface ICharacterRefDto
    {
    }
}

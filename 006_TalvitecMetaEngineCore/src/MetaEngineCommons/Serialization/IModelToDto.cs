namespace Talvitec.Meta.Engine.Commons.Serialization
{
    /// <summary>
    /// A model that supplies the DTO it is serialized as.
    /// </summary>
    public interface IModelToDto
    {
        object ToDto();
    }

    public interface IModelToDto<out TDto> : IModelToDto
    {
        new TDto ToDto();
    }
}

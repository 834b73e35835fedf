namespace Talvitec.Meta.Engine.Commons.Serialization
{
    /// <summary>
    /// A DTO that turns itself into its model after deserialization.
    /// </summary>
    public interface IDtoToModel
    {
        object ToModel();
    }

    public interface IDtoToModel<out TModel> : IDtoToModel
    {
        new TModel ToModel();
    }
}

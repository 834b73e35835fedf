/*
 * Holds a name and a byte array together with a model of type TModel, storing all three as given
 * without checks or copies.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class ModelDataSource<TModel>
    {
        public readonly string Name;
        public readonly byte[] Data;
        public readonly TModel Model;

        public ModelDataSource(string name, byte[] data, TModel model)
        {
            Name = name;
            Data = data;
            Model = model;
        }
    }
}

/*
 * Named float that implements IAttribute; the name is fixed at construction and Set replaces the
 * value. Being a struct, each copy keeps its own value.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    public struct FloatAttribute : IAttribute
    {
        public FloatAttribute(string name, float value)
        {
            Value = value;
            Name = name;
        }

        public void Set(float value)
        {
            Value = value;
        }

        public float Value { get; private set; }
        public string Name { get; }
    }
}

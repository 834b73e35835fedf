// Stand-in for UnityEngine.PhysicMaterial: the bounciness of a collider, plain state.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
    }
}

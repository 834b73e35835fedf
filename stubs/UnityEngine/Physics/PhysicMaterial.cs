// Stand-in for UnityEngine.PhysicMaterial: friction and bounciness of a collider, plain state.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; } = 0.6f;

        public float staticFriction { get; set; } = 0.6f;

        public float bounciness { get; set; }
    }
}

// Stand-in for UnityEngine.Rendering.Universal.DecalProjector: projects a material onto surfaces in a box, plain state.
namespace UnityEngine.Rendering.Universal
{
    public class DecalProjector : MonoBehaviour
    {
        public Material material { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        public Vector3 pivot { get; set; }
    }
}

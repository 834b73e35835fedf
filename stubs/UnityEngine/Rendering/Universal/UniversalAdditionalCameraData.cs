// Stand-in for UnityEngine.Rendering.Universal.UniversalAdditionalCameraData: a camera's Universal pipeline settings,
// plain state.
namespace UnityEngine.Rendering.Universal
{
    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        public AntialiasingMode antialiasing { get; set; }

        public AntialiasingQuality antialiasingQuality { get; set; } = AntialiasingQuality.High;
    }
}

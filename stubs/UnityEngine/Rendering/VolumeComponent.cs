// Stand-in for UnityEngine.Rendering.VolumeComponent: a post-processing effect's settings in a VolumeProfile.
namespace UnityEngine.Rendering
{
    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }
}

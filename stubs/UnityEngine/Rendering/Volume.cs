// Stand-in for UnityEngine.Rendering.Volume: a post-processing volume in the scene and its profile.
namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        private VolumeProfile m_Profile;

        public float weight = 1f;

        public float priority;

        public VolumeProfile sharedProfile;

        public VolumeProfile profile
        {
            get => m_Profile ??= sharedProfile != null ? Instantiate(sharedProfile) : ScriptableObject.CreateInstance<VolumeProfile>();
            set => m_Profile = value;
        }
    }
}

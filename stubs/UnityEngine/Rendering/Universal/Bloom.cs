// Stand-in for UnityEngine.Rendering.Universal.Bloom: the bloom effect's settings in a volume profile.
namespace UnityEngine.Rendering.Universal
{
    public sealed class Bloom : VolumeComponent
    {
    }
}

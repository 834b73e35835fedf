// Stand-in for HorizonBasedAmbientOcclusion.Universal.HBAO: the HBAO ambient occlusion effect's settings in a volume profile.
using UnityEngine.Rendering;

namespace HorizonBasedAmbientOcclusion.Universal
{
    public sealed class HBAO : VolumeComponent
    {
    }
}

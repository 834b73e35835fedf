using UnityEngine.Rendering;

namespace Talvitec.Jas.Client.TA.PostProcess.AutoExposure
{
    /// <summary>
    /// The auto exposure post effect's settings in a volume profile. The quality preset switches
    /// it with the inherited active flag.
    /// </summary>
    public sealed class AutoExposure : VolumeComponent
    {
    }
}

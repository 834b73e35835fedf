/*
 * On/off switch for auto exposure post-processing.
 */
namespace Talvitec.Jas.Client.TA.PostProcess.AutoExposure
{
    public enum AutoExposureMode
    {
        Off,
        On
    }
}

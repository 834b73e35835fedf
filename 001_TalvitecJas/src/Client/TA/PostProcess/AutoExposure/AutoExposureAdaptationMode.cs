/*
 * Whether auto exposure adapts progressively or switches instantly.
 */
namespace Talvitec.Jas.Client.TA.PostProcess.AutoExposure
{
    public enum AutoExposureAdaptationMode
    {
        Progressive,
        Instant
    }
}

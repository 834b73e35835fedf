namespace Talvitec.Jas.Shared.ResourceSystem
{
    /// <summary>
    /// A loading operation starts as Loading and settles once, as Success or Failed.
    /// </summary>
    public enum LoadingStatus
    {
        Loading,
        Success,
        Failed,
    }
}

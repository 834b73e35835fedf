/// <summary>
/// Settable flag for use of the health regeneration activate border.
/// </summary>
public interface IUseHealthRegenerationActivateBorderEntity
{
    bool isUseHealthRegenerationActivateBorder { get; set; }
}

/// <summary>
/// Settable flag that holds the toggle cooldown state of an entity.
/// </summary>
public interface IToggleCooldownStateEntity
{
    bool isToggleCooldownState { get; set; }
}

/// <summary>
/// Settable flag that marks an entity as shooting.
/// </summary>
public interface IShootEntity
{
    bool isShoot { get; set; }
}

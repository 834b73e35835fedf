/// <summary>
/// A flag with no data: setting isActive marks the entity and clearing it unmarks it.
/// </summary>
public interface IActiveEntity
{
    bool isActive { get; set; }
}

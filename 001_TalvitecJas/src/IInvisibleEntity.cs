/// <summary>
/// A flag with no data, set and cleared through isInvisible.
/// </summary>
public interface IInvisibleEntity
{
    bool isInvisible { get; set; }
}

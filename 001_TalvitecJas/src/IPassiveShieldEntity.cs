/// <summary>
/// A flag with no data, toggled through isPassiveShield.
/// </summary>
public interface IPassiveShieldEntity
{
    bool isPassiveShield { get; set; }
}

/// <summary>
/// A flag with no data, set and cleared through isPhysicsUnderExternalForces.
/// </summary>
public interface IPhysicsUnderExternalForcesEntity
{
    bool isPhysicsUnderExternalForces { get; set; }
}

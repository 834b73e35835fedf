namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    /// <summary>
    /// Marks scenario processes that steer the character's sight.
    /// </summary>
    public interface ISightScenario
    {
    }
}

/*
 * Two kinds of health: material and energy.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    public enum HealthKind
    {
        Material,
        Energy
    }
}

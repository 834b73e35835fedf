/*
 * Supplies a change in turn angle as a float through GetDeltaTurnAngle.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public interface IDeltaTurnAngle
    {
        float GetDeltaTurnAngle();
    }
}

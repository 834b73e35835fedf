/*
 * Read-only provider of a single float value, MaxSpeed.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public interface IMaxSpeedProvider
    {
        float MaxSpeed { get; }
    }
}

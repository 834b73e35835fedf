/*
 * Read-only flag that tells whether something is on the ground.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public interface IOnGroundSimpleData
    {
        bool OnGround { get; }
    }
}

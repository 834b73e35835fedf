/*
 * Selects one component of a four-component vector: X, Y, Z or W.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles
{
    public enum VectorChannel
    {
        X,
        Y,
        Z,
        W
    }
}

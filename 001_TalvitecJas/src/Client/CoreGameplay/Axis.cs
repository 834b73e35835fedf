/*
 * Lists the three coordinate axes X, Y and Z, in that order.
 */
namespace Talvitec.Jas.Client.CoreGameplay
{
    public enum Axis
    {
        X,
        Y,
        Z
    }
}

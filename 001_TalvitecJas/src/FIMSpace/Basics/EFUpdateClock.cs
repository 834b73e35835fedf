/*
 * Names the three Unity update loops that work can be scheduled in.
 */
namespace FIMSpace.Basics
{
    public enum EFUpdateClock
    {
        Update,
        LateUpdate,
        FixedUpdate
    }
}

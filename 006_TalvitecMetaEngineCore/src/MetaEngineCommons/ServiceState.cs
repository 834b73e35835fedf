/*
 * Lifecycle stages that an IService reports through State.
 */
namespace Talvitec.Meta.Engine.Commons
{
    public enum ServiceState
    {
        Created,
        Pending,
        Running,
        Stopping,
        Stopped
    }
}

/*
 * A named service that is started and stopped and reports its ServiceState.
 */
namespace Talvitec.Meta.Engine.Commons
{
    public interface IService
    {
        string Name { get; }
        ServiceState State { get; }
        void Start();
        void Stop();
    }
}

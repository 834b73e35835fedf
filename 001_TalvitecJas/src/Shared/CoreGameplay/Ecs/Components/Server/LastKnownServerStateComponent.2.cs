/*
 * Cached component carrying one unsigned value, with no replication attribute applied.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    public class LastKnownServerStateComponent
    {
        public uint Value;
    }
}

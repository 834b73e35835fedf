/*
 * Cached component storing one unsigned replication id.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    public class ReplicationIdComponent
    {
        public uint Value;
    }
}

/*
 * Per-entity replication state holding four ReplicationSet fields, named Public, Private, Init and
 * Interpolation. Two enums name the sets.
 */
using CodeGen.Replication.Attributes;
using CodeGenerator.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    [Component(Cache = true)]
    [Constructor(nameof(Public), nameof(Private), nameof(Init), nameof(Interpolation))]
    public class ReplicationComponent
    {
        public ReplicationSet Public;
        public ReplicationSet Private;
        public ReplicationSet Init;
        public ReplicationSet Interpolation;
    }

    /// <summary>
    /// Also lists Invisible and Client, which have no matching field in ReplicationComponent.
    /// </summary>
    public enum StateToReplicate
    {
        Public,
        Private,
        Invisible,
        Init,
        Client,
        Interpolation
    }

    /// <summary>
    /// Values are explicit, with Unknown = 0, so a default-initialized value reads as Unknown.
    /// </summary>
    public enum ReplicationType
    {
        Unknown = 0,
        Public = 1,
        Private = 2,
        Init = 3,
        Interpolation = 4
    }
}

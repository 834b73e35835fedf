/*
 * Unique component in both client and server contexts that holds a uint Frame and float Total and
 * Delta values; it carries data only, with no replication methods.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main
{
    [Client, Server, Entitas.CodeGeneration.Attributes.Unique]
    public class SystemTimeComponent : IComponent
    {
        public uint Frame;
        public float Total;
        public float Delta;
    }
}

/*
 * Base for replicated components whose value is never compared: EqualsTo always returns true, so
 * comparison never reports a change. Reading, writing and typed copying are left to subclasses.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public abstract class ReplicationImmutableComponentBase<TComponent> :  IReplicationComponent
        where TComponent: ReplicationImmutableComponentBase<TComponent>
    {
        public abstract void ReadFrom(IDataReader reader);

        public abstract void WriteTo(IDataWriter writer);

        public abstract void CopyTo(TComponent component);

        public void CopyTo(IReplicationComponent component) => CopyTo((TComponent) component);
        
        public bool EqualsTo(IReplicationComponent component) => true;
    }
}

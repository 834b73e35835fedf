/*
 * Base for replicated components of a single concrete type. Subclasses implement typed CopyTo and
 * EqualsTo, and the interface versions cast and forward to them, so passing a component of another
 * type throws InvalidCastException.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public abstract class ReplicationComponentBase<TComponent> :  IReplicationComponent
        where TComponent: ReplicationComponentBase<TComponent>
    {
        public abstract void ReadFrom(IDataReader reader);

        public abstract void WriteTo(IDataWriter writer);

        public abstract void CopyTo(TComponent component);
        
        public abstract bool EqualsTo(TComponent component);

        public void CopyTo(IReplicationComponent component) => CopyTo((TComponent) component);
        
        public bool EqualsTo(IReplicationComponent component) => EqualsTo((TComponent) component);
    }
}

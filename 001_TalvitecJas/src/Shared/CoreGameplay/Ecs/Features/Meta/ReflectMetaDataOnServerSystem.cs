/*
 * Reflect system for the meta context. It passes its base class the meta component types, a filter
 * accepting only the Meta replication kind and an empty id set, and it resolves replication ids
 * through the meta context's ReplicationId index.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public class ReflectMetaDataOnServerSystem : ReplicationReflectSystemBase<MetaContext, MetaEntity>
    {
        public ReflectMetaDataOnServerSystem(Contexts contexts)
            : base(contexts, MetaComponentsLookup.componentTypes, kind => kind == ReplicationKind.Meta, new HashSet<uint>())
        {
        }

        protected override MetaEntity FindByReplicationId(uint replicationId)
        {
            return Context.GetEntityWithReplicationId(replicationId);
        }
    }
}

/*
 * Lists, for each replication kind, which component types an entity replicates. It is generated
 * for the client, server and meta contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.Exceptions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    [Client]
    [Server]
    [Meta]
    public class ReplicationComponent : IComponent
    {
        public ReplicationSet Public;

        public ReplicationSet Private;

        public ReplicationSet Init;

        /// <summary>
        /// Add never fills this set.
        /// </summary>
        public ReplicationSet Interpolation;

        public void Add<TComponent>(ReplicationKind kind = ReplicationKind.Public) where TComponent : IComponent, IReplicationComponent
        {
            Add(ComponentTypeShortcut.Create<TComponent>(), kind);
        }

        /// <summary>
        /// Each kind's set is created lazily on its first Add, so unused kinds stay null and
        /// readers must check for null.
        /// </summary>
        public void Add(ComponentTypeShortcut component, ReplicationKind kind)
        {
            ReplicationSet set;

            if (kind == ReplicationKind.Public)
            {
                if (Public == null)
                {
                    Public = new ReplicationSet();
                }

                set = Public;
            }
            else if (kind == ReplicationKind.Private)
            {
                if (Private == null)
                {
                    Private = new ReplicationSet();
                }

                set = Private;
            }
            else if (kind == ReplicationKind.Init)
            {
                if (Init == null)
                {
                    Init = new ReplicationSet();
                }

                set = Init;
            }
            else
            {
                // Any kind other than Public, Private or Init throws a JasException, so
                // Interpolation cannot be filled through Add.
                throw new JasException($"Unexpected replication kind: {kind}");
            }

            set.Add(component);
        }
    }
}

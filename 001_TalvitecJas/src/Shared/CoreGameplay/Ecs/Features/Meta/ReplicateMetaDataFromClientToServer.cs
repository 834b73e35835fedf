/*
 * Sends the client's meta data to the server and resends it every frame until the server game
 * reports it received. Execute waits for a known connection MTU, then gathers every meta entity
 * that has a MetaId, together with the union of replication component types found on any of them.
 * It asks the base writer to pack these into messages sized by the MTU and sends each message
 * reliably before recycling it. Once the received flag is seen it is latched, and later calls
 * return at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public class ReplicateMetaDataFromClientToServer : ReplicationWriteSystemBase<MetaContext, MetaEntity>, IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ReplicateMetaDataFromClientToServer>();

        private readonly Contexts _contexts;
        private readonly MetaContext _context;
        private readonly IClientToServerConnection _connection;
        /// <summary>
        /// Latches to true once observed; it is never reset.
        /// </summary>
        private bool _metaDataReceived;

        private readonly List<NetSyncState> _messages = new();

        public ReplicateMetaDataFromClientToServer(
            Contexts contexts,
            IClientToServerConnection connection,
            NetSyncStateFrameSequence frameSequence) : base(
            contexts.meta,
            context => context.replicationManager,
            Array.Empty<ReplicationEntityRule>(),
            rule => rule.ClientReplication,
            null,
            _ => ReplicationKind.Meta,
            frameSequence)
        {
            _contexts = contexts;
            _context = contexts.meta;
            _connection = connection;
        }

        protected override int ComponentIndex(ComponentTypeShortcut componentTypeShortcut) =>
            componentTypeShortcut.MetaIndex;

        public void Execute()
        {
            if (!_connection.Mtu.TryGet(out int mtu))
                return;

            if (IsMetaDataReceivedOnServer())
                return;

            List<MetaEntity> entities = _context.GetEntities()
                .Where(entity => entity.hasMetaId)
                .ToList();
            // One set serves all entities: a component type present on any entity is included for
            // every entity.
            var types = new ReplicationSet();
            foreach (MetaEntity entity in entities)
            foreach (IComponent component in entity.GetComponents())
            {
                if (component is IReplicationComponent)
                {
                    var shortcut = ComponentTypeShortcut.Create(component.GetType());
                    types.Add(shortcut);
                }   
            }

            try
            {
                CreateMessage(
                    entities,
                    ReplicationKind.Meta,
                    _ => types,
                    mtu,
                    true,
                    _messages
                );

                // Each message is recycled right after sending, and the list is cleared in
                // finally, so no message is reused or held after a failed send.
                foreach (NetSyncState message in _messages)
                {
                    _connection.SendReliable(message);
                    message.Recycle();
                }
            }
            finally
            {
                _messages.Clear();
            }
        }

        private bool IsMetaDataReceivedOnServer()
        {
            if (_metaDataReceived)
                return true;

            // Without a Game component on the server context the data counts as not received, so
            // sending continues.
            if (!_contexts.server.hasGame)
                return false;

            _metaDataReceived = _contexts.server.game.metaDataReceived;

            // Logged only once, since later calls return at the latch check above.
            if (_metaDataReceived)
                Log.Debug("MetaData was received on server");

            return _metaDataReceived;
        }
    }
}

/*
 * Unique game component in both the client and server contexts. It holds the match id, game mode,
 * map and two data-received flags, and implements replication. ReadFrom and WriteTo must use the
 * same field order: the id as a string, then mode, map and the two bools. EqualsTo compares the
 * game mode ignoring case but the map case-sensitively, so a change only in the mode's letter case
 * counts as equal.
 */
using System;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    [Client]
    [Server]
    [Unique]
    public class GameComponent : IReplicationComponent, IAutoReplicationMarker
    {
        public GameId id;
        public string gameMode;
        public string map;

        public bool metaDataReceived;
        public bool initialDataReceived;
        
        public void ReadFrom(IDataReader reader)
        {
            id = new GameId(reader.ReadString());
            gameMode = reader.ReadString();
            map = reader.ReadString();
            metaDataReceived = reader.ReadBool();
            initialDataReceived = reader.ReadBool();
        }

        public void WriteTo(IDataWriter writer)
        {
            // The field order must match ReadFrom exactly. A new field goes at the same position
            // in both methods and also into CopyTo and EqualsTo.
            writer.WriteString(id.Value);
            writer.WriteString(gameMode);
            writer.WriteString(map);
            writer.WriteBool(metaDataReceived);
            writer.WriteBool(initialDataReceived);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var other = (GameComponent) component;
            other.id = id;
            other.gameMode = gameMode;
            other.map = map;
            other.metaDataReceived = metaDataReceived;
            other.initialDataReceived = initialDataReceived;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (GameComponent) component;
            // gameMode and map are dereferenced on the other component, so both must be non-null
            // there.
            return other.id.Equals(id) && other.gameMode.Equals(gameMode, StringComparison.OrdinalIgnoreCase) &&
                   other.map.Equals(map) &&
                   other.metaDataReceived == metaDataReceived && other.initialDataReceived == initialDataReceived;
        }
    }
}

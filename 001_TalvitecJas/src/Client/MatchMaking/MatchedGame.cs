/*
 * Immutable result of matchmaking: the game id, the server to connect to, the mode, the game data
 * and the map name, all set once by the constructor and exposed as readonly fields.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Client.MatchMaking
{
    public sealed class MatchedGame
    {
        public readonly GameId GameId;
        public readonly GameServer GameServer;
        public readonly GameMode GameMode;
        public readonly GameData Data;
        public readonly string Map;
        
        public MatchedGame(GameId gameId, GameServer gameServer, GameMode gameMode, GameData data, string map)
        {
            GameId = gameId;
            GameServer = gameServer;
            GameMode = gameMode;
            Data = data;
            Map = map;
        }
    }
}

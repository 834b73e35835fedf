/*
 * Client facade over the meta server: it covers connection state and its change event, sub-APIs
 * for other players and matchmaking, auth and binding with AuthFactors, player snapshot fetch,
 * command execution, transaction apply, purchase handling, the game config and the game server
 * list. Most of its calls return a PlayerSnapshot.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Meta.Engine.Api.Protocol.MatchMaking;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine.Purchasing;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Talvitec.Jas.Client.Meta
{
    using System.Threading.Tasks;

    public interface IMetaApi
    {
        bool HasConnection { get; }

        GameEvent<GameEventSimpleArg<bool>> OnChangeConnectionState { get; }

        IOtherPlayersApi OtherPlayers { get; }
        IMatchMakingApi MatchMaking { get; }

        Task<PlayerSnapshot> Auth(AuthFactors authFactors);

        Task<bool> Bind(AuthFactors authFactors);

        Task<PlayerSnapshot> Get(bool forceSync = false);

        /// <summary>
        /// transactionId is optional and defaults to null; T must be an engine ICommand.
        /// </summary>
        Task<PlayerSnapshot> ExecuteCommand<T>(T command, string transactionId = null)
            where T : Talvitec.Meta.Engine.Core.Engine.Flow.ICommand;

        /// <summary>
        /// Unlike the other calls, this one is synchronous and returns a Versioned game config.
        /// </summary>
        Versioned<GameConfig> GetGameConfig();
        Task<PlayerSnapshot> Apply(TransactionId transaction);
        Task<PlayerSnapshot> HandlePurchase(Product product);
        Task<GetGameServersRpc.Response> GetGameServers();
    }
}

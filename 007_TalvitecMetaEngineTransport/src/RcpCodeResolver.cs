/*
 * Maps request DTO types to the RPC codes written into outgoing frame headers.
 */
using System;
using System.Collections.Generic;

using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Api.Protocol.Player;

using Auth = Talvitec.Meta.Engine.Api.Protocol.Auth;
using Config = Talvitec.Meta.Engine.Api.Protocol.Config;
using MatchMaking = Talvitec.Meta.Engine.Api.Protocol.MatchMaking;

namespace Talvitec.Meta.Engine.Transport
{
    public class RcpCodeResolver : IRcpCodeResolver
    {
        /// <summary>
        /// Keys are exact types, so a subclass of a listed request needs its own entry or must
        /// implement IRpcCodeProvider. NotificationRpc.Request maps to the same code the receiver
        /// checks when it recognises notifications.
        /// </summary>
        private readonly Dictionary<Type, RpcCode> _codes  = new Dictionary<Type, RpcCode>
        {
            { typeof(Auth.AuthorizeRpc.Request), RpcCode.Authorize                }
          , { typeof(GetPlayerRpc.Request), RpcCode.GetPlayer                     }
          , { typeof(ExecuteCommandRpc.Request), RpcCode.ExecuteCommand           }
          , { typeof(GetTransactionRpc.Request), RpcCode.GetTransaction           }
          , { typeof(FindTransactionRpc.Request), RpcCode.FindTransaction         }
          , { typeof(NotificationRpc.Request), RpcCode.PlayerNotification         }
          , { typeof(Auth.BindRpc.Request), RpcCode.Bind                          }
          , { typeof(HandleReceiptRpc.Request), RpcCode.HandleReceipt             }
          , { typeof(Config.GetConfigChunkRpc.Request), RpcCode.GetConfigChunk    }
          , { typeof(MatchMaking.MatchPlayerRpc.Request), RpcCode.MatchPlayer     }
          , { typeof(MatchMaking.MatchPlayerServiceRpc.Request), RpcCode.MatchPlayerService }
          , { typeof(MatchMaking.CancelMatchingRpc.Request), RpcCode.CancelMatching }
          , { typeof(MatchMaking.GetGameServersRpc.Request), RpcCode.GetGameServers }
        };

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unmapped type; in GatewayTransport.Send
        /// that happens before any callback is registered or any buffer rented.
        /// </summary>
        public RpcCode GetRpcCode(Type rpcType) => _codes[rpcType];
    }
}

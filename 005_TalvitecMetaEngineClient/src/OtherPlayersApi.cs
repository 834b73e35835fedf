/*
 * Looks up other players through the gateway transport inherited from GatewayApiBase and turns the
 * RPC responses into engine model types. Each method first checks that the object is not disposed,
 * then awaits one Send call whose request is built from the arguments. GetPlayers sends all
 * requested ids in one request and builds a dictionary keyed by the ids the response returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Transport;

namespace Talvitec.Meta.Engine.Client
{
	public class OtherPlayersApi : GatewayApiBase
	{
		public OtherPlayersApi( IGatewayTransport transport ) :
			base( transport )
		{
			
		}
		
		public async Task<bool> GetOnlinePlayerStatus( PlayerId playerId )
		{
			EnsureNotDisposed();
			
			var response = await Send< GetPlayerOnlineStatusRpc.Request, GetPlayerOnlineStatusRpc.Response >(
				new GetPlayerOnlineStatusRpc.Request
				{
					PlayerId = playerId.Value,
				} );

			return response.IsOnline;
		}
		
		/// <summary>
		/// One shared instance is handed to every caller that gets no matches, so it must stay
		/// empty; callers only see it as IReadOnlyDictionary.
		/// </summary>
		private static readonly Dictionary< PlayerId, PlayerPublicState > EmptyPlayers = new Dictionary< PlayerId, PlayerPublicState >();

		public async Task< IReadOnlyDictionary< PlayerId, PlayerPublicState > > GetPlayers( IReadOnlyCollection< PlayerId > playerIds )
		{
			EnsureNotDisposed();
			
			var response = await Send< GetPlayerPublicProfileRpc.Request, GetPlayerPublicProfileRpc.Response >(
				new GetPlayerPublicProfileRpc.Request
				{
					PlayerId = playerIds.Select( c => c.Value ).ToArray(),
				} );

			// A null or zero-length FoundPlayers array both end up here, so callers never receive
			// null.
			if(response.FoundPlayers == null || response.FoundPlayers.Length == 0)
			{
				return EmptyPlayers;
			}

			var result = new Dictionary< PlayerId, PlayerPublicState >();
			
			foreach(var player in response.FoundPlayers)
			{
				// Dictionary.Add throws if two found players produce equal PlayerId keys.
				result.Add( new PlayerId(player.Id), new PlayerPublicState(player.IsOnline, new PlayerPublicProfile(
					player.Name,
					DtoToModelConverter.CreateBundleSnapshot(
						player.Data,
						null
					)
				)) );
			}
			
			return result;
		}
	}
}

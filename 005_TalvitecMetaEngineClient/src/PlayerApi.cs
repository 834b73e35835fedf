/*
 * Wraps the current player's RPCs: authorization, fetching the player snapshot, running commands,
 * receipts, transaction lookups, binding extra auth factors and server time. Auth and Bind turn
 * each auth factor into its request DTO through the AuthFactorToRequestConverter visitor.
 * ExecuteCommand serializes the command with the injected serializer. Results from ExecuteCommand,
 * HandleReceipt, GetTransaction and FindTransaction all pass through ToModel. The only mutable
 * state is the authorized player id, and only a successful Auth sets it.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Api.Protocol.Auth;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Transport;
using Transaction = Talvitec.Meta.Engine.Api.Protocol.Player.Transaction;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Client
{
	public class PlayerApi : GatewayApiBase
	{
		public PlayerApi( IGatewayTransport transport, ISerializer serializer ) :
			base( transport )
		{
			_serializer = serializer;
		}

		/// <summary>
		/// Stays None until Auth succeeds and keeps the last authorized id afterwards; a throwing
		/// Auth call does not reset it.
		/// </summary>
		public Maybe< PlayerId > AuthorizedPlayerId => _authroizedPlayerId;

		public async Task< IAuthResult > Auth( AuthFactors authFactors, bool createNewProfileIfNotFound )
		{
			EnsureNotDisposed();
			
			var request = new AuthorizeRpc.Request
			{
				AuthFactors = new AuthorizeRpc.AuthFactor[ authFactors.Count ],

				CreateNewProfileIfNotFound = createNewProfileIfNotFound,
			};

			// Fills an array sized from authFactors.Count, so the enumeration must yield exactly
			// Count items: more makes the indexer throw, and fewer leaves null slots.
			var index = 0;
			
			foreach(var factor in authFactors)
			{
				request.AuthFactors[ index ] = factor.Accept( AuthFactorToRequestConverter.Instance );
				index++;
			}
			
			var response = await Send<AuthorizeRpc.Request, AuthorizeRpc.Response>( request );

			// Only the Authorized payload produces a result; any other response throws, so this
			// method never returns a non-authorized IAuthResult.
			if(response.Authorized != null)
			{
				var data = response.Authorized;
				var authToken = new AuthTokenEncrypted( data.AuthToken );
				var usedFactors = DtoToModel.ToModel(data.UsedFactors, false);
				var playerId = new PlayerId( data.PlayerId );
				
				// Set before the result is built, so AuthorizedPlayerId already reflects this
				// login when the task completes.
				_authroizedPlayerId = Maybe< PlayerId >.Some( playerId );

				return new Authorized( playerId, authToken, usedFactors );
			}

			throw new MetaEngineException( "Unexpected authorization result." );
		}

		public async Task< GetPlayerResult > Get()
		{
			EnsureNotDisposed();
			
			var response = await Send<GetPlayerRpc.Request, GetPlayerRpc.Response>( new GetPlayerRpc.Request());
			var playerId = new PlayerId(response.PlayerId);
			var playerSnapshot = DtoToModelConverter.CreateVersionedPlayerSnapshot( response.PlayerSnapshot );
			return new GetPlayerResult( playerId, playerSnapshot );
		}

		public async Task< CommandResult > ExecuteCommand< T >( T command, TransactionId? transactionId = null ) where T : ICommand
		{
			EnsureNotDisposed();
			
			// The request carries the runtime type's simple name (not T's), the serializer's
			// format as a byte and the serialized bytes; a null transactionId sends a null id.
			var serializedCommand = _serializer.SerializeToByteArray( command );
			var request = new ExecuteCommandRpc.Request(
				transactionId?.Value,
				(byte)_serializer.SerializationFormat,
				command.GetType().Name,
				serializedCommand
			);
			
			var response = await Send< ExecuteCommandRpc.Request, ExecuteCommandRpc.Response >( request );

			return ToModel( response.Transaction );
		}

		public async Task< CommandResult > HandleReceipt(
			string receipt,
			string localizedIsoCurrencyCode,
			double localizedPrice
		)
		{
			var request = new HandleReceiptRpc.Request
			{
				Receipt = receipt,
				LocalizedIsoCurrencyCode = localizedIsoCurrencyCode,
				LocalizedPrice = localizedPrice,
			};
			var response = await Send< HandleReceiptRpc.Request, HandleReceiptRpc.Response >( request );
			
			return ToModel( response.Transaction );
		}

		public async Task< CommandResult > GetTransaction( TransactionId transactionId )
		{
			EnsureNotDisposed();
			
			var request = new GetTransactionRpc.Request( transactionId );
			// ConfigureAwait(false) lets the rest of the method run without returning to the
			// captured synchronization context.
			var response = await Send< GetTransactionRpc.Request, GetTransactionRpc.Response >( request ).ConfigureAwait( false );

			return ToModel( response.Transaction );
		}

		public async Task< Maybe< CommandResult > > FindTransaction( TransactionId transactionId )
		{
			EnsureNotDisposed();
			
			var request = new FindTransactionRpc.Request( transactionId );
			var response = await Send< FindTransactionRpc.Request, FindTransactionRpc.Response >( request ).ConfigureAwait( false );

			// Unlike GetTransaction, a missing transaction becomes None instead of reaching
			// ToModel.
			if(response.Transaction == null)
			{
				return Maybe< CommandResult >.None;
			}

			return Maybe.Some( ToModel( response.Transaction ) );
		}
		
		public async Task< BindResult > Bind(AuthFactors newAuthFactors)
		{
			EnsureNotDisposed();
			
			var request = new BindRpc.Request
			{
				AuthFactors = new AuthorizeRpc.AuthFactor[ newAuthFactors.Count ],
			};
			// Same array filling as in Auth, with the same dependence on Count matching the
			// enumeration.
			var index = 0;
			
			foreach(var authFactor in newAuthFactors)
			{
				request.AuthFactors[ index ] = authFactor.Accept( AuthFactorToRequestConverter.Instance );
				index++;
			}

			var response = await Send< BindRpc.Request, BindRpc.Response >( request );
			// Only the success flag is carried over from the response.
			return new BindResult( response.IsSuccess );
		}

		private static CommandResult ToModel(Transaction transaction)
		{
			// The wire ticks are read as UTC, and the same timestamp is passed to the event
			// conversion, so every event gets the transaction's time.
			var timestamp = new DateTime(transaction.Timestamp.Ticks, DateTimeKind.Utc);
			
			return new CommandResult(
				timestamp,
				new Version( transaction.GameConfigVersion ),
				new Version( transaction.PlayerVersion ),
				DtoToModelConverter.GetEventsFromDto( timestamp, transaction.Events )
			);
		}

		public async Task<DateTime> GetSystemDateTime()
		{
			EnsureNotDisposed();
			
			var response = await Send<GetSystemDateTimeRpc.Request, GetSystemDateTimeRpc.Response>(new GetSystemDateTimeRpc.Request());
			
			// Server ticks are read as UTC, matching the transaction timestamps in ToModel.
			return new DateTime(response.Ticks, DateTimeKind.Utc);
		}

		private readonly ISerializer _serializer;
		private Maybe< PlayerId > _authroizedPlayerId;
	}
}

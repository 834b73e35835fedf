/*
 * Talks to the meta engine over HTTP POST to authorize with a set of auth factors, load a player
 * snapshot and execute commands. Every call goes through Post, which serializes the request with
 * the injected serializer, adds the auth token header when one is given, and deserializes the
 * reply. Any status other than 200 becomes a MetaEngineException carrying the server's error
 * message. Each Sync method blocks on its Async counterpart through Result.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol;
using static Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Error = Talvitec.Meta.Engine.Api.Protocol.Error;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;
using GetPlayerRequest = Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerRpc.Request;
using GetPlayerResponse = Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerRpc.Response;

namespace Talvitec.Meta.Engine.Client
{
    public sealed class HttpClient : IDisposable
    {
        readonly string _hostUrl;
        readonly IHttpClientSerializer _serializer;
        /// <summary>
        /// One System.Net.Http.HttpClient is created per instance and reused for every request
        /// until Dispose releases it.
        /// </summary>
        readonly System.Net.Http.HttpClient _http = new System.Net.Http.HttpClient();

        public HttpClient(string hostUrl, IHttpClientSerializer serializer)
        {
            _hostUrl = hostUrl;
            _serializer = serializer;
        }

        /// <summary>
        /// Result blocks the calling thread until the request finishes, and a failure arrives
        /// wrapped in an AggregateException instead of the original exception.
        /// </summary>
        public IAuthResult AuthSync(AuthFactors authFactors, bool createNewProfileIfNotFound)
        {
            return AuthAsync(authFactors, createNewProfileIfNotFound).Result;
        }
        
        public async Task<IAuthResult> AuthAsync(AuthFactors authFactors, bool createNewProfileIfNotFound)
        {
            // The array is sized from Count so the loop below fills each slot in enumeration
            // order; for example, two factors land at indexes 0 and 1.
            var request = new Request
            {
                AuthFactors = new AuthFactor[authFactors.Count],
                CreateNewProfileIfNotFound = createNewProfileIfNotFound
            };
            
            var index = 0;
            foreach (var authFactor in authFactors)
            {
                request.AuthFactors[index] = authFactor.Accept(AuthFactorToRequestConverter.Instance);
                index++;
            }
            
            var response = await Post<Request, Response>("/client/auth/authorize", request);
            // Only a response carrying Authorized produces a result, and any other response is
            // thrown as an unexpected result.
            if (response.Authorized != null)
            {
                var authorized = response.Authorized;
                var token = new AuthTokenEncrypted(authorized.AuthToken);
                var factors = DtoToModel.ToModel(authorized.UsedFactors);
                return new Authorized(new PlayerId(authorized.PlayerId), token, factors);
            }
            throw new MetaEngineException("Unexpected authorization result.");
        }

        public GetPlayerResult GetPlayerSync(AuthTokenEncrypted authToken)
        {
            return GetPlayerAsync(authToken).Result;
        }
        
        public async Task<GetPlayerResult> GetPlayerAsync(AuthTokenEncrypted authToken)
        {
            // No request fields are set here; the player is identified by the auth token header
            // that Post adds.
            var request = new GetPlayerRequest();
            var response = await Post<GetPlayerRequest, GetPlayerResponse>("/client/player/get", request, authToken);
            
            var playerId = new PlayerId(response.PlayerId);
            var versionedPlayerSnapshot = DtoToModelConverter.CreateVersionedPlayerSnapshot(response.PlayerSnapshot);
            
            return new GetPlayerResult(playerId, versionedPlayerSnapshot);
        }

        public CommandResult ExecuteCommandSync<T>(AuthTokenEncrypted authToken, T command, TransactionId? transactionId = null) where T : ICommand
        {
            return ExecuteCommandAsync(authToken, command, transactionId).Result;
        }

        public async Task<CommandResult> ExecuteCommandAsync<T>(AuthTokenEncrypted authToken, T command, TransactionId? transactionId = null) where T : ICommand
        {
            // The serializer chooses the format and reports it through serializationKind. That
            // kind is sent with the bytes and the command's runtime type name, taken from GetType
            // rather than from T.
            var bytes = _serializer.SerializeCommand(command, out var serializationKind);
            var request = new ExecuteCommandRpc.Request(transactionId?.Value,
                serializationKind, command.GetType().Name, bytes);
            
            var response = await Post<ExecuteCommandRpc.Request, ExecuteCommandRpc.Response>(
                "/client/player/exec", request, authToken);

            // The transaction timestamp is read as raw ticks and marked UTC, and the same time is
            // passed to every event built from the DTO.
            var dateTime = new DateTime(response.Transaction.Timestamp.Ticks, DateTimeKind.Utc);
            
            return new CommandResult(
                dateTime,
                new Version(response.Transaction.GameConfigVersion),
                new Version(response.Transaction.PlayerVersion),
                DtoToModelConverter.GetEventsFromDto(dateTime, response.Transaction.Events));
        }

        public void Dispose()
        {
            _http.Dispose();
        }

        async Task<TResponse> Post<TRequest, TResponse>(string path, TRequest request, AuthTokenEncrypted authToken = null)
        {
            var content = _serializer.Serialize(request);
            if (authToken != null)
            {
                // The token goes into the content headers, so it travels with the serialized body
                // of this request only.
                content.Headers.Add(Headers.AuthToken, authToken.Value);
            }
            
            // The host URL and path are joined by plain concatenation, so a host URL ending in a
            // slash yields a double slash before client.
            var response = await _http.PostAsync(_hostUrl + path, content);
            await CheckResponse(response);
            
            var bytes = await response.Content.ReadAsByteArrayAsync();
            return _serializer.Deserialize<TResponse>(bytes);
        }

        async Task CheckResponse(HttpResponseMessage response)
        {
            // Only exactly 200 counts as success; other 2xx codes such as 204 take the error path
            // and have their body parsed as an Error.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return;
            }

            var bytes = await response.Content.ReadAsByteArrayAsync();
            var error = _serializer.Deserialize<Error>(bytes);
            throw new MetaEngineException(error.Message);
        }
    }
}

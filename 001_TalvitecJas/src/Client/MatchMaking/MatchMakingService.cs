/*
 * Finds a game for a player by polling the meta server's matchmaking API until it reports a match
 * or the token is cancelled. MatchPlayer hands off to MatchPlayerInternal, which runs two nested
 * loops. The outer loop builds a join request with CreateMatchMakingJoinRequest and sends it to
 * get a ticket; the inner loop keeps asking the service about that ticket. Errors and unrecognised
 * replies are logged, then followed by a one-second pause and a retry, which from the inner loop
 * means joining again. On cancellation the last ticket, if any, is cancelled on the server and
 * OperationCanceledException is thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Api.Protocol.MatchMaking;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;
using GameId = Talvitec.Jas.Shared.Model.GameId;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace Talvitec.Jas.Client.MatchMaking
{
    public class MatchMakingService : IMatchMakingService
    {
        private static readonly ILog Log = LogManager.CreateLog<MatchMakingService>();

        private readonly IMetaApi _metaApi;
        private readonly ClientVersion _clientVersion;
        /// <summary>
        /// Target interval between service polls while the player waits; the time the poll request
        /// itself took is subtracted from it.
        /// </summary>
        private readonly TimeSpan _pollPeriod = TimeSpan.FromSeconds(1);
        
        /// <summary>
        /// Numbers join requests over the lifetime of this instance; it is incremented before each
        /// request is built, so the first request gets number 1.
        /// </summary>
        private int _requestsCount;
        
        public MatchMakingService(IMetaApi metaApi, ClientVersion clientVersion)
        {
            _metaApi = metaApi;
            _clientVersion = clientVersion;
        }

        public void SwitchMatchingToMatchMakingService()
        {
        }
        
        public void SwitchMatchingToConcreteGame(MatchedGame game)
        {
            // Always throws, because this class only talks to the real service.
            throw new NotImplementedException("Use SwitchableMatchmakingService to switch mm behaviour.");
        }

        public Task<MatchedGame> MatchPlayer(
            Version gameConfigVersion, 
            PlayerId playerId,
            string playerName,
            int battlesCount, 
            int factionLevel,
            Maybe<SquadData> playerSquadOpt, 
            Maybe<LeaguesPlayerTrait.PlayerDivision> playerDivision,
            Maybe<string> requestedMap,
            Maybe<string> requestedGameMode,
            IReadOnlyDictionary<string, int> roundTripTimes,
            MatchedPlayerDropTeam dropTeam,
            CancellationToken cts = default)
        {
            return MatchPlayerInternal(
                gameConfigVersion,
                playerId,
                playerName,
                battlesCount,
                factionLevel,
                playerSquadOpt,
                playerDivision,
                requestedMap,
                requestedGameMode,
                roundTripTimes,
                dropTeam,
                cts
            );
        }

        private async Task<MatchedGame> MatchPlayerInternal(
            Version gameConfigVersion, 
            PlayerId playerId,
            string playerName,
            int battlesCount, 
            int factionLevel,
            Maybe<SquadData> playerSquadOpt, 
            Maybe<LeaguesPlayerTrait.PlayerDivision> playerDivision,
            Maybe<string> requestedMap, 
            Maybe<string> requestedGameMode,
            IReadOnlyDictionary<string, int> roundTripTimes,
            MatchedPlayerDropTeam dropTeam,
            CancellationToken cancellationToken)
        {
            // waitingTime measures the whole matchmaking attempt and goes into every join request
            // and log line; requestTime is restarted before each network call to time that call
            // alone.
            var waitingTime = System.Diagnostics.Stopwatch.StartNew();
            var requestTime = System.Diagnostics.Stopwatch.StartNew();
            MatchMakingTicket matchMakingTicket = null;
            // Outer loop: each pass sends a new join request with a fresh request id and the
            // current waiting time, and so gets a new ticket.
            while (!IsCancelled(cancellationToken))
            {
                requestTime.Restart();
                var joinRequest = 
                    CreateMatchMakingJoinRequest(
                        gameConfigVersion,
                        playerName,
                        battlesCount,
                        factionLevel,
                        playerSquadOpt, 
                        playerDivision, 
                        requestedMap,
                        requestedGameMode,
                        roundTripTimes,
                        dropTeam,
                        waitingTime.Elapsed
                    );

                MatchPlayerRpc.Response joinResponse;
                try
                {
                    joinResponse = await _metaApi.MatchMaking.Join(joinRequest);
                }
                catch (Exception e)
                {
                    // A failed join is logged and retried after one second with a newly built
                    // request.
                    Log.Error(e, $"Unexpected error on join match making (player_id={playerId.Value}," +
                        $"request_id={joinRequest.RequestId.CreatedAt}.{joinRequest.RequestId.RequestNumber}," +
                        $"waiting_elapsed={waitingTime.ElapsedMilliseconds}ms," +
                        $"request_elapsed={requestTime.ElapsedMilliseconds}ms)");
                    await Task.Delay(1000, cancellationToken);
                    continue;
                }

                // A response without Joined is treated as unrecognised and handled like a failed
                // join.
                if (joinResponse.Joined == null)
                {
                    Log.Error($"Unknown match making join response (player_id={playerId.Value}," +
                        $"request_id={joinRequest.RequestId.CreatedAt}.{joinRequest.RequestId.RequestNumber}," +
                        $"waiting_elapsed={waitingTime.ElapsedMilliseconds}ms," +
                        $"request_elapsed={requestTime.ElapsedMilliseconds}ms)");
                    await Task.Delay(1000, cancellationToken);
                    continue;
                }

                // The ticket is kept outside the loops so the code after them can cancel whichever
                // ticket was issued last.
                matchMakingTicket = joinResponse.Joined.Ticket;
                var serviceRequest = new MatchPlayerServiceRpc.Request
                {
                    Ticket = matchMakingTicket
                };
                // Inner loop: polls the service with the same ticket until a match arrives, an
                // error occurs or the token is cancelled.
                while (!IsCancelled(cancellationToken))
                {
                    requestTime.Restart();
                    MatchPlayerRpc.Response serviceResponse;
                    try
                    {
                        serviceResponse = await _metaApi.MatchMaking.Service(serviceRequest);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, $"Unexpected error on service match making (player_id={playerId.Value}," +
                            $"request_id={matchMakingTicket.RequestId.CreatedAt}.{matchMakingTicket.RequestId.RequestNumber}," +
                            $"waiting_elapsed={waitingTime.ElapsedMilliseconds}ms," +
                            $"request_elapsed={requestTime.ElapsedMilliseconds}ms)");
                        await Task.Delay(1000, cancellationToken);
                        // Leaving the inner loop returns control to the outer loop, which joins
                        // again and receives a new ticket.
                        break;
                    }

                    if (serviceResponse.Waiting != null)
                    {
                        if (Log.IsDebugEnabled())
                        {
                            Log.Debug("Player waits to match making (" +
                                $"player_id={playerId.Value}," +
                                $"request_id={joinRequest.RequestId.CreatedAt}.{joinRequest.RequestId.RequestNumber}," +
                                $"players_in_room={serviceResponse.Waiting.PlayersInRoom}," +
                                $"waiting_elapsed={waitingTime.ElapsedMilliseconds}ms," +
                                $"request_elapsed={requestTime.ElapsedMilliseconds}ms)");
                        }
                        // Waits out the rest of the poll period. A request that took 300 ms leaves
                        // 700 ms of waiting; one that took 1.2 s gives a negative value, so the
                        // next poll goes out at once.
                        var elapsed = _pollPeriod - requestTime.Elapsed;
                        if (elapsed > TimeSpan.Zero)
                        {
                            // Cancellation during this wait is swallowed so that the loop
                            // condition sees it and the code after the loops cancels the ticket.
                            try
                            {
                                await Task.Delay(elapsed, cancellationToken);
                            }
                            catch (OperationCanceledException)
                            {
                            }
                        }
                    }
                    else if (serviceResponse.Matched != null)
                    {
                        var matched = serviceResponse.Matched;
                        // The game data arrives as a bundle snapshot DTO, is converted to a model
                        // and wrapped read-only; the game mode and map are then taken from that
                        // data, not from the request.
                        var gameData = GameData.Readonly(DtoToModelConverter.CreateBundleSnapshot(matched.GameData));
                        
                        return new MatchedGame(
                            new GameId(matched.GameId),
                            new GameServer(matched.ServerAddress, matched.ServerPort),
                            gameData.Mode,
                            gameData,
                            gameData.Map
                        );
                    }
                    else
                    {
                        Log.Error($"Unknown match making service response (player_id={playerId.Value}," +
                            $"request_id={matchMakingTicket.RequestId.CreatedAt}.{matchMakingTicket.RequestId.RequestNumber}," +
                            $"waiting_elapsed={waitingTime.ElapsedMilliseconds}ms," +
                            $"request_elapsed={requestTime.ElapsedMilliseconds}ms)");
                        await Task.Delay(1000, cancellationToken);
                        break;
                    }
                }
            }

            // Reached when the token is seen as cancelled at a loop check; a ticket exists only if
            // at least one join succeeded.
            if (matchMakingTicket != null)
            {
                CancelMatchMaking(matchMakingTicket);
            }
            throw new OperationCanceledException();
        }

        /// <summary>
        /// Builds a cancel request for the given ticket and sends it through the matchmaking API.
        /// </summary>
        private void CancelMatchMaking(MatchMakingTicket matchMakingTicket)
        {
            var request = new CancelMatchingRpc.Request
            {
                Ticket = matchMakingTicket
            };
            _metaApi.MatchMaking.Cancel(request);
        }
        
        private static bool IsCancelled(CancellationToken cancellationToken)
        {
            return cancellationToken.IsCancellationRequested;
        }

        private MatchPlayerRpc.Request CreateMatchMakingJoinRequest(
            Version gameConfigVersion,
            string playerName,
            int battlesCount, 
            int factionLevel,
            Maybe<SquadData> playerSquadOpt, 
            Maybe<LeaguesPlayerTrait.PlayerDivision> playerDivision,
            Maybe<string> requestedMap,
            Maybe<string> requestedGameMode,
            IReadOnlyDictionary<string, int> roundTripTimes,
            MatchedPlayerDropTeam dropTeam,
            TimeSpan waitingTime)
        {
            // Player data is written into a fresh bundle through the PlayerMatchMakingData
            // wrapper, then snapshotted and converted to a DTO for the request.
            var clientBundle = new Bundle();
            var playerMatchMakingData = PlayerMatchMakingData.Mutable(clientBundle);
            playerMatchMakingData.ClientVersion = _clientVersion.Value;
            playerMatchMakingData.GameConfigVersion = gameConfigVersion;
            playerMatchMakingData.PlayerName = playerName;
            playerMatchMakingData.BattlesCount =  battlesCount;
            playerMatchMakingData.FactionLevel =  factionLevel;
            playerMatchMakingData.DropTeam = dropTeam;
            playerMatchMakingData.SquadData = playerSquadOpt;
            playerMatchMakingData.DivisionIndex = playerDivision.Map(x => x.Division.DivisionIndex);
            // The cast truncates, so 2.9 s of waiting is sent as 2.
            playerMatchMakingData.WaitingTimeSeconds = (int)waitingTime.TotalSeconds;
            playerMatchMakingData.Map = requestedMap;
            playerMatchMakingData.Mode = requestedGameMode;
            // Rtt is set only when at least one round-trip time is present; a null or empty
            // dictionary leaves it unset.
            if (roundTripTimes != null && roundTripTimes.Count > 0)
            {
                playerMatchMakingData.Rtt = roundTripTimes;
            }
            
            // The request id pairs the current UTC ticks with this instance's running count; log
            // lines print both as CreatedAt.RequestNumber.
            _requestsCount++;
            return new MatchPlayerRpc.Request
            {
                RequestId = new MatchMakingRequestIdDto
                {
                    CreatedAt = DateTime.UtcNow.Ticks,
                    RequestNumber = _requestsCount
                },
                Data = ModelToDtoConverter.CreateBundleSnapshotDto(clientBundle.CreateSnapshot())
            };
        }
    }
}

/*
 * Immutable settings for a game server room: whether cheats are allowed, the minimum and maximum
 * players, how long to wait for players, the game length, and whether the game starts on its own.
 * All fields are readonly and set only in the constructor.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public class GameServerSettings
    {
        public readonly bool AllowCheats;
        public readonly int MinPlayersInRoom;
        public readonly int MaxPlayersInRoom;
        public readonly TimeSpan WaitPlayersTime;
        public readonly TimeSpan GameDuration;
        public readonly bool StartGameAutomatically;

        public GameServerSettings(bool allowCheats, int minPlayersInRoom, int maxPlayersInRoom,
            TimeSpan waitPlayersTime, TimeSpan gameDuration, bool startGameAutomatically)
        {
            MinPlayersInRoom = minPlayersInRoom;
            MaxPlayersInRoom = maxPlayersInRoom;
            WaitPlayersTime = waitPlayersTime;
            AllowCheats = allowCheats;
            GameDuration = gameDuration;
            StartGameAutomatically = startGameAutomatically;
        }
    }
}
